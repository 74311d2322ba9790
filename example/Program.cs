// Starts one level as Unity would: dotnet run --project example -- OfficeAssault 3
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        // Looked up in LEVELCNTRL's assembly; an unknown name or a type not derived from it exits
        // with 2.
        Type levelType = args.Length > 0 ? typeof(LEVELCNTRL).Assembly.GetType(args[0]) : null;
        if (levelType == null || !levelType.IsSubclassOf(typeof(LEVELCNTRL)))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- OfficeAssault|m1d2 [day]");
            return 2;
        }
        // Day defaults to 1; a non-integer second argument makes int.Parse throw.
        LevelScene scene = LevelScene.Build(levelType, args.Length > 1 ? int.Parse(args[1]) : 1);
        bool won = scene.Play();
        Console.WriteLine(won ? "Won" : "Lost");
        return won ? 0 : 1;
    }
}
