/*
 * Runs the game's Main end to end on a scripted stream of commands, capturing everything it
 * prints, then checks the captured text for expected HUD lines and a final quit message.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void Example_ReadsCommandsAndPrintsTheHud()
	{
		// The original console streams are kept so the finally block can restore them; without
		// that, later tests would read from the exhausted script and write into this buffer.
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		try
		{
			// Each newline-separated line is one command, and Main reads them in order.
			Console.SetIn(new StringReader("wait 8\ntap CloseTutorial close\nland Cube\nwait 0.5\ndrag 0 -150\ntouch Goo\ntouch Koinz\ntap CloseTutorial close\ntouch Capsule\nwait 3\nwait x\nkey escape\nwait 1\n"));
			Console.SetOut(output);
			Program.Main();
		}
		finally { Console.SetIn(stdin); Console.SetOut(stdout); }
		string shown = output.ToString();
		Assert.Contains("randomnote: ", shown);
		Assert.Contains("goolabel: 1/3", shown);
		Assert.Contains("movelabel: 1/5", shown);
		Assert.Contains("levelcompletelabel: BEACH Level 1 COMPLETE!", shown);
		Assert.Contains("panels: gameoverPanel0", shown);
		Assert.Contains("stars: - * *; total points 331, koinz 10", shown);
		Assert.Contains("commands: tap NAME [VALUE], touch NAME, land NAME, drag DX DY, wait SECONDS, key NAME", shown);
		// EndsWith, including the trailing newline, requires the quit message to be the last thing
		// printed.
		Assert.EndsWith("the game quit" + Environment.NewLine, shown);
	}
}
