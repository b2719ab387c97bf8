// The start: does the engine's host part. It builds the scenes, starts at build index 0 and runs
// the typed commands (see README.md), one a line, from standard input or from the file named.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Host.Start(0);
Host.Frame();
TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
for (var line = input.ReadLine(); line != null && !Host.quit; line = input.ReadLine())
{
    Commands.Run(line);
}
