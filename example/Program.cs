// Starts the game in SplashScene and plays it from the commands typed on standard input.
Scenes.Register();
Host.Run(System.Console.In);
