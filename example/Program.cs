// The start program: builds the scene, wakes it, then runs a frame after each command read from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Load();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
            Engine.Step();
        }
    }
}
