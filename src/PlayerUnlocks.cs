/*
 * Two flags that record whether each of two characters is unlocked.
 */
namespace Papercraft_Monsters
{
    public class PlayerUnlocks
    {
        public bool character_a_unlocked = false;
        public bool character_b_unlocked = false;
    }
}
