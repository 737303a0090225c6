using System.Linq;
using TheMountain;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new game through the start's own scenes and commands.
public abstract class Play
{
    protected const string UI = "Player/Camera Offset/Left Hand Controller/";
    protected readonly Game game = new Game();

    protected string Run(params string[] lines) => string.Concat(lines.Select(game.Run));
    protected static GameObject Obj(string path) => GameObject.Find(path);
    protected static Vector3 Pos(string path) => GameObject.Find(path).transform.position;
    protected static PlayerControl Player => GameObject.Find("Player").GetComponent<PlayerControl>();

    // Walks forward into the encounter at z 14, which spawns the Dog and the Blob.
    protected string EnterEncounter() => Run("click Play", "stick 0 1", "wait 4.6", "stick 0 0");

    protected static int Count(string text, string part) => text.Split('\n').Count(l => l.Contains(part));
}
