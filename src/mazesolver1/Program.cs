/*
 * Loads a maze image in which black pixels are walls. The rightmost white pixel of the bottom row
 * is the goal and the leftmost white pixel of the top row is the start. A greedy best-first search
 * runs over 4-connected non-wall pixels, ranked by straight-line distance to the goal, and each
 * pushed pixel records a predecessor in the shared spaces grid. The predecessor chain from the
 * goal is then painted red and saved as solved.png in the same folder, and any exception during
 * search or drawing is reported as not solvable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Configuration;
namespace mazesolver1
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("input adress of maze from folder");
            string s = Console.ReadLine();
            // The folder from app settings is joined to the typed name by plain concatenation, so
            // the setting must end with its own separator.
            string folder = ConfigurationManager.AppSettings["mazeFolder"];
            Bitmap maze = new Bitmap(folder + s);
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            List<space> open = new List<space>();
            bool[,] isWall = new bool[maze.Width, maze.Height];
            space[,] spaces = new space[maze.Width, maze.Height];
            int start_x = 0, start_y = 0;
            space goal = null;
            // Scanning right to left and breaking on the first white pixel selects the rightmost
            // opening in the bottom row as the goal.
            for (int i = maze.Width-1; i >= 0; i--)
            {
                if(maze.GetPixel(i, maze.Height - 1).ToArgb().Equals(Color.White.ToArgb())) {
                    spaces[i, maze.Height - 1] = new space(i, maze.Height - 1);goal = spaces[i, maze.Height - 1];
                    Console.WriteLine("goal found"); break;
                }
            }
            if (goal == null)
            {
                Console.WriteLine("not solvable");
                Console.ReadKey();
                return;
            }
            for (int i = 0; i < maze.Width; i++)
            {
                for (int j = 0; j < maze.Height; j++)
                {
                    isWall[i, j] = maze.GetPixel(i, j).ToArgb().Equals(Color.Black.ToArgb());
                    // Every cell is rebuilt here, so the grid's goal cell is a new object and
                    // later code matches the goal only by its x and y.
                    spaces[i, j] = new space(i,j);
                    // The distance to the goal is computed once per cell and is the only key the
                    // search ranks by.
                    spaces[i, j].dist = spaces[i, j].distance(goal);
                }
            }
            for (int i = 0; i < maze.Width; i++)
            {
                if (maze.GetPixel(i, 0).ToArgb().Equals(Color.White.ToArgb()))
                {
                    open.Add(spaces[i, 0]);
                    start_x = i;
                    start_y = 0;
                    break;
                }
            }
                int mazeWidth = maze.Width;
                int mazeHeight = maze.Height;
            try { Console.WriteLine("maze loaded");
                int[] dx = new[] { 0, 1, 0, -1 };
                int[] dy = new[] { 1, 0, -1, 0 };
                // Each pass takes the open cell nearest the goal, closes it and pushes its
                // in-bounds, non-wall, unclosed neighbours. If open is empty, open[current]
                // throws, and the catch prints not solvable.
                while (true)
                {
                    int current = 0;
                    float min= float.MaxValue;
                    for (int i = 0; i < open.Count; i++)
                    {
                        if (open[i].dist < min)
                        {
                            min = open[i].dist;
                            current = i;
                        }
                    }
                    spaces[open[current].x, open[current].y].closed = true;
                    space currentSpace = open[current];
                    open.RemoveAt(current);//remove current
                    if (currentSpace.x == goal.x && currentSpace.y == goal.y)
                        {break;
                    }
                    //look at all 4 directions

                    for (int i = 0; i < 4; i++)
                    {
                        if (currentSpace.x + dx[i] >= 0 && currentSpace.x + dx[i] < mazeWidth && currentSpace.y + dy[i] >= 0 && currentSpace.y + dy[i] < mazeHeight)
                        {
                            // Only closed cells are skipped, so a cell can be pushed more than
                            // once and keeps the predecessor of the last cell that reached it.
                            if (!isWall[currentSpace.x + dx[i], currentSpace.y + dy[i]] && !spaces[currentSpace.x + dx[i], currentSpace.y + dy[i]].closed) 
                            {
                                {
                                    spaces[currentSpace.x + dx[i], currentSpace.y + dy[i]].prevy = currentSpace.y;
                                    spaces[currentSpace.x + dx[i], currentSpace.y + dy[i]].prevx = currentSpace.x;
                                    open.Add(spaces[currentSpace.x + dx[i], currentSpace.y + dy[i]]);
                                }
                            }
                        }
                    }

                }
                Console.WriteLine("path found");
                stopWatch.Stop();
                // The loop follows predecessor links back from the goal and stops on the start
                // cell, so the start is painted separately afterwards.
                for (space current = spaces[goal.x, goal.y]; !(current.x == start_x && current.y == start_y);)
                {
                    maze.SetPixel(current.x, current.y, Color.Red);

                    current = spaces[current.prevx, current.prevy];
                }
                maze.SetPixel(start_x, start_y, Color.Red);
                maze.Save(folder + "solved.png",
    ImageFormat.Png);
                TimeSpan ts = stopWatch.Elapsed;
                Console.WriteLine("it took " + ts.TotalSeconds + "seconds");
                Console.WriteLine("finished");
                Console.ReadKey();
            }
            catch
            {
                Console.WriteLine("not solvable");
                Console.ReadKey();
            }
        }
    }
    /// <summary>
    /// A grid cell holding its coordinates, the predecessor link used to draw the path, the closed
    /// flag and the cached goal distance.
    /// </summary>
    class space
    {
        public int x { get; set; }
        public int y { get; set; }
        public int prevx { get; set; }
        public int prevy { get; set; }
        public bool closed;
        public float dist { get; set; }
        public space(int _x, int _y)
        {

            x = _x;
            y = _y;
            // The predecessor starts as the cell itself, which marks a cell with no parent yet.
            prevx = _x;
            prevy = _y;

        }
        /// <summary>
        /// Returns Euclidean distance, with exact shortcuts when the cells share a column or row.
        /// For example, (0,0) to (3,4) gives sqrt(9+16) = 5.
        /// </summary>
        public float distance(space s)
        {
            if(s.x == x)
            {
                return Math.Abs(s.y-y);
            }
            else if(s.y == y)
            {
                return Math.Abs(s.x - x);
            }
            return (float)Math.Sqrt(Math.Pow(x - s.x, 2) + Math.Pow(y - s.y, 2));
        }
        
    }
}
