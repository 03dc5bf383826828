using System;
using UnityEngine;

namespace GardHost
{
    // The console: one line is one click, `<screen> <Method> [args]`, or one typing, `<screen> <field>[i] = <text>`;
    // after each line the frames run until nothing more can move, and the screen is printed.
    public static class Program
    {
        public static void Main()
        {
            Scene scene = new Scene();
            Console.Write(scene.Screen());
            string line;
            while (!Application.quit_requested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "") continue;
                string error = scene.Run(line);
                if (error != null) Console.WriteLine(error);
                Console.Write(scene.Screen());
            }
        }
    }
}
