// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in), which MonoGame does not
// have. No sign-in service is rebuilt here: no guide is ever shown and nobody is ever signed in,
// so the game names each player "Player N" by pad.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }

    public class Gamer
    {
        public string Gamertag;

        public static readonly ReadOnlyCollection<SignedInGamer> SignedInGamers = new List<SignedInGamer>().AsReadOnly();
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex;
    }
}
