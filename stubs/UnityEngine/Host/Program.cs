// Stand-in for the Unity player executable: registers the scene builders of this folder and starts
// the game at its first scene, eu_title (another scene name may be given as the argument).
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		System.Console.OutputEncoding = System.Text.Encoding.UTF8;
		Host.Register(typeof(Program).Assembly);
		Host.Run(args.Length > 0 ? args[0] : "eu_title");
	}
}
