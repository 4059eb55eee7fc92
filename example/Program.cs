using System;

// Start: dotnet run --project example -- <scene>. Builds that job's scene, runs it and plays the player.
if (args.Length != 1 || !Play.Jobs.TryGetValue(args[0], out Func<bool> job))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <scene>, with a scene of: " + string.Join(", ", Play.Jobs.Keys));
    return 2;
}
return job() ? 0 : 1;
