/*
 * These tests run the maze solver under mono and check what it prints and the picture it saves.
 * Run draws the maze rows as a black-and-white maze.png in a new temp folder. It then types that
 * file name into the program. Read turns solved.png back into rows, so each test can compare it
 * with the expected maze in one assert.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

public class MazeTests
{
    // '#' is a black wall, '.' white, 'o' white that solved.png must show red
    static string Run(string[] rows, string mazeDir, string workDir = null, string exe = "mazesolver1.exe")
    {
        Directory.CreateDirectory(mazeDir);
        var maze = new Bitmap(rows[0].Length, rows.Length);
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[y].Length; x++)
                maze.SetPixel(x, y, rows[y][x] == '#' ? Color.Black : Color.White);
        maze.Save(Path.Combine(mazeDir, "maze.png"));
        // The exe path is made absolute against the test's own folder before the working directory
        // changes, and is quoted so spaces survive.
        var p = Process.Start(new ProcessStartInfo("mono", '"' + Path.GetFullPath(exe) + '"')
        {
            WorkingDirectory = workDir ?? mazeDir, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true
        });
        p.StandardInput.WriteLine("maze.png");
        // Closing input ends what the program can read. Reading all output before waiting keeps a
        // full pipe from blocking exit.
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    static string[] Read(string file)
    {
        var solved = new Bitmap(file);
        var rows = new string[solved.Height];
        for (int y = 0; y < solved.Height; y++)
            for (int x = 0; x < solved.Width; x++)
            {
                int c = solved.GetPixel(x, y).ToArgb();
                // Any other colour becomes '?', so a stray colour fails the row comparison.
                rows[y] += c == Color.Black.ToArgb() ? '#' : c == Color.Red.ToArgb() ? 'o' : c == Color.White.ToArgb() ? '.' : '?';
            }
        return rows;
    }

    /// <summary>
    /// Only a random path is built here; Run creates the folder.
    /// </summary>
    static string NewDir() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    [Fact]
    public void SolvesTheOnlyWayToTheRightmostBottomOpening()
    {
        string[] maze = {
            "#o#######",
            "#o#.#####",
            "#o#.#####",
            "#ooooo###",
            "#####o###",
            "#....ooo#",
            "#.#####o#" };
        string dir = NewDir();
        Assert.Contains("finished", Run(maze, dir));
        Assert.Equal(maze, Read(Path.Combine(dir, "solved.png")));
    }

    [Fact]
    public void NoOpeningOnTheBottomRowIsNotSolvable()
    {
        string dir = NewDir();
        Assert.Contains("not solvable", Run(new[] { "#.#", "#.#", "###" }, dir));
        Assert.False(File.Exists(Path.Combine(dir, "solved.png")));
    }

    [Fact]
    public void WallsCuttingTheWayAreNotSolvable()
    {
        string dir = NewDir();
        string output = Run(new[] { "#.#", "###", "#.#" }, dir);
        // The pattern requires "not solvable" to follow "maze loaded" with nothing but whitespace
        // between them.
        Assert.Matches("maze loaded\\s+not solvable", output);
        Assert.False(File.Exists(Path.Combine(dir, "solved.png")));
    }

    [Fact]
    public void MazeFolderSettingNamesWhereMazesAreReadAndSaved()
    {
        string mazeDir = NewDir(), programDir = NewDir();
        Directory.CreateDirectory(programDir);
        File.Copy("mazesolver1.exe", Path.Combine(programDir, "mazesolver1.exe"));
        File.WriteAllText(Path.Combine(programDir, "mazesolver1.exe.config"),
            "<configuration><appSettings><add key=\"mazeFolder\" value=\"" + mazeDir + "/\" /></appSettings></configuration>");
        // The program runs from programDir, so finding the maze and saving solved.png in mazeDir
        // depends on the mazeFolder setting.
        string output = Run(new[] { "#o#", "#o#" }, mazeDir, programDir, Path.Combine(programDir, "mazesolver1.exe"));
        Assert.Contains("finished", output);
        Assert.Equal(new[] { "#o#", "#o#" }, Read(Path.Combine(mazeDir, "solved.png")));
    }
}
