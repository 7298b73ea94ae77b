// The host's part: starts the game through the Host, then hands each line of standard input to
// Host.Run and prints what it answers, until `quit` or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Console.WriteLine(Host.Start());
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Host.Run(line));
        }
    }
}
