// The pad stand-in as a .NET startup hook: with DOTNET_STARTUP_HOOKS naming this assembly, it runs
// before the game's Main, attaches VIRTUAL_PADS pads (1 by default) once MonoGame has started SDL,
// and then drives them from the script on standard input (see VirtualPads.Run).
using System;
using System.Threading;
using Stubs;

internal class StartupHook
{
    public static void Initialize()
    {
        int count = int.Parse(Environment.GetEnvironmentVariable("VIRTUAL_PADS") ?? "1");
        Thread pads = new Thread(() =>
        {
            VirtualPads.Attach(count);
            VirtualPads.Run(Console.In);
        });
        pads.IsBackground = true;
        pads.Start();
    }
}
