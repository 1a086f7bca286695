// The start program: it does Unity's part for the game. It lays out in code the objects of each
// scene and the prefabs that the scripts load or hold (no scene file is written), loads scene 0,
// then runs the typed commands from standard input until it ends (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    public static void Main()
    {
        Boot();
        // ReadLine gives null at end of input, which ends the loop; each command, with any frames
        // it runs, finishes before the next line is read.
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    /// <summary>Clears the engine, registers the prefabs and loads scene 0.</summary>
    public static void Boot()
    {
        // Reset destroys every root and clears the assets, tweens, pointer and pending scene, so
        // Boot can be called again from scratch; it must come before Prefabs, since clearing the
        // assets afterwards would drop the prefabs.
        Engine.Reset();
        // Prefabs runs before the first load because Scene and Level fetch prefabs through Get
        // while they build.
        Prefabs();
        // Engine.Load calls this after destroying the roots not kept by DontDestroyOnLoad, and
        // SceneManager.LoadScene reaches it at the end of a frame through Engine.Frame.
        Engine.SceneBuilder = Scene;
        Engine.Load(0);
    }

    /// <summary>Runs one typed command.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces make no empty words; a blank line gives no
        // words, and FirstOrDefault returns null.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    // Seconds become 60 frames each, rounded: "wait 0.5" runs 30 frames, and a
                    // zero or negative time runs none.
                    for (int i = (int)Math.Round(Num(w[1]) * 60); i > 0; i--)
                        Engine.Frame();
                    return;
                case "down":
                case "move":
                case "up":
                    // down presses, up releases, and move keeps the button as
                    // Input.GetMouseButton(0) reports it before the new pointer is set, so a move
                    // after down drags; one frame then runs so scripts see the pointer.
                    Engine.Pointer(Num(w[1]), Num(w[2]), w[0] == "down" || w[0] == "move" && Input.GetMouseButton(0));
                    Engine.Frame();
                    return;
                case "tap":
                    // Every word but the last is the path, joined back with spaces so names such
                    // as "Scroll View" work; the last word is the method. Send counts the
                    // behaviours that have it, and no frame is run.
                    if (Engine.Send(At(string.Join(" ", w[1..^1])), w[^1]) == 0)
                        Console.WriteLine("nothing there has " + w[^1]);
                    return;
                case "push":
                    // The last two words are x and y, added to the world position with z
                    // unchanged. With too few words the range throws an
                    // ArgumentOutOfRangeException, caught below as an ArgumentException.
                    At(string.Join(" ", w[1..^2])).transform.position += new Vector3(Num(w[^2]), Num(w[^1]), 0);
                    return;
                case "hit":
                    // Each path is one word here, so a name with a space cannot be used. Only the
                    // first object's behaviours get OnCollisionEnter2D.
                    Engine.Collide(At(w[1]), At(w[2]));
                    return;
                case "show":
                    // With a path only that object's subtree is printed, otherwise every root's.
                    foreach (GameObject g in w.Length > 1 ? new[] { At(string.Join(" ", w[1..])) } : Engine.Roots.ToArray())
                        Show(g, "");
                    return;
                default:
                    Console.WriteLine("unknown command: " + line);
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Missing words give IndexOutOfRangeException, bad numbers FormatException, and
            // unknown paths ArgumentException; any other exception leaves Run.
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The active object at a path of names from a scene root; NAME[n] picks the n-th
    /// (from 0) of the siblings so named.</summary>
    static GameObject At(string path)
    {
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            // The name is matched lazily, so a trailing [digits] is split off when present:
            // "star[1]" is name "star", index 1.
            Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
            // Each part is looked up among the active children of the object found so far,
            // starting with the roots, so the index counts only active siblings; an index past
            // them gives null.
            found = (found == null ? Engine.Roots : Engine.Children(found))
                .Where(g => g.active && g.name == m.Groups[1].Value)
                .ElementAtOrDefault(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
            if (found == null)
                throw new ArgumentException("no object at " + path);
        }
        return found;
    }

    static void Show(GameObject g, string indent)
    {
        if (!g.active)
            return;
        // Two spaces of indent per depth; the position is the world position without z, then one
        // fragment per component that Describe knows.
        Console.WriteLine(indent + g.name + " " + (Vector2)g.transform.position + string.Concat(Engine.Components(g).Select(Describe)));
        foreach (GameObject child in Engine.Children(g))
            Show(child, indent + "  ");
    }

    /// <summary>
    /// Colour and velocity appear only when they differ from white and zero; any other component
    /// adds nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => " text=\"" + t.text + "\"",
        Image i => " sprite=" + (i.sprite == null ? "none" : i.sprite.name) + (i.color.Equals(Color.white) ? "" : " color=" + i.color),
        Rigidbody2D b => " body=" + b.bodyType + " mass=" + b.mass + (b.velocity.Equals(default(Vector2)) ? "" : " velocity=" + b.velocity),
        HingeJoint2D j => " joint->" + (j.connectedBody == null ? "none" : j.connectedBody.gameObject.name),
        LineRenderer l => " line=" + l.positionCount + " " + l.startColor,
        PolygonCollider2D p => " outline=" + p.points.Length,
        SkeletonAnimation s => " animation=" + s.state.animation,
        ScrollRect s => " scroll=" + s.horizontalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture),
        _ => ""
    };

    /// <summary>An object with its parts, under parent at local (x, y); a RectTransform part
    /// makes it a UI object.</summary>
    static GameObject Obj(string tag, GameObject parent, string name, float x, float y, params Component[] parts)
    {
        // A null tag leaves the object's default tag.
        GameObject g = new GameObject(name);
        if (tag != null)
            g.tag = tag;
        // Engine.Attach puts a Transform part first in place of the default one, so a Size part
        // turns this into a UI object.
        foreach (Component part in parts)
            Engine.Attach(g, part);
        // A null parent leaves the object at the root; x and y are then set as local, so children
        // count from their parent: Music at (-100, 0) under Panel at (0, -400) under MainScene at
        // (360, 640) lands at (260, 240).
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static RectTransform Size(float width, float height) => new RectTransform { sizeDelta = new Vector2(width, height) };

    static GameObject Prefab(string path, GameObject g)
    {
        // Register takes the object out of the roots and keeps it, with its children, under path
        // for Resources.Load; returning it lets calls nest.
        Engine.Register(path, g);
        return g;
    }

    static GameObject Get(string path) => (GameObject)Resources.Load(path, typeof(GameObject));

    static Image Img(string sprite) => new Image { sprite = Resources.Load(sprite, typeof(Sprite)) as Sprite };

    static GameObject Off(GameObject g)
    {
        // An inactive object and its children are skipped by At, Show and Engine.Frame.
        g.SetActive(false);
        return g;
    }

    static void Scene(int index)
    {
        // The marker shows each load in the output; an index past 3 builds nothing more.
        Console.WriteLine("[scene " + index + "]");
        if (index == 0)
            Obj(null, null, "Splash", 360, 640, Size(720, 1280), new Splash());
        else if (index == 1)
        {
            GameObject panel = Obj(null, Obj(null, null, "MainScene", 360, 640, Size(720, 1280), new MainScene()), "Panel", 0, -400, Size(720, 200));
            Obj(null, panel, "Music", -100, 0, Size(100, 100), new Image());
            Obj(null, panel, "Vibrate", 100, 0, Size(100, 100), new Image());
        }
        else if (index == 2)
        {
            Obj(null, null, "GameLayer", 0, 0, new GameController());
            // The tag lets GameController find the UI with FindWithTag.
            GameObject ui = Obj(Tags.gameUi, null, "GameUi", 360, 640, Size(720, 1280), new GameUi());
            Obj(null, ui, "level", -250, 580, Size(200, 60), new Text());
            Obj(null, ui, "drawtimes", 0, 580, Size(200, 60), new Text());
            Obj(null, ui, "countdown", 250, 580, Size(200, 60), new Text());
            // DrawLine finds this object by tag in Start, and the prefab fields need Prefabs to
            // have run already.
            Obj(Tags.drawPolygon, null, "DrawPolygon", 0, 0, new DrawPolygon
            {
                polygonPrefab = Get("Prefabs/Polygon"), ballPrefab = Get("Prefabs/Ball"), rocketPrefab = Get("Prefabs/Rocket")
            });
            // DrawLine reads the LineRenderer on its own object in Start.
            Obj(null, null, "DrawLine", 0, 0, new DrawLine(), new LineRenderer());
            Obj(null, null, "GameBall", 0, 0);
        }
        else if (index == 3)
        {
            GameObject scene = Obj(null, null, "LevelScene", 360, 640, Size(720, 1280), new LevelScene());
            GameObject scroll = Obj(null, scene, "Scroll View", 0, 0, Size(720, 1000), new ScrollRect());
            // Content is seven pages wide; chapter i sits at x = 720 * (i - 1), so chapter 7 is at
            // 4320.
            GameObject content = Obj(null, Obj(null, scroll, "Viewport", 0, 0, Size(720, 1000)), "Content", 0, 0, Size(720 * 7, 1000));
            for (int i = 1; i <= 7; i++)
                Obj(null, Obj(null, content, "chapter" + i, 720 * (i - 1), 0), "Scroll View", 0, 0, Size(720, 1000),
                    new LevelContent { chapter = i, shopCarPrefab = Get("Prefabs/LevelItem") });
            Obj(null, scene, "chapter", 0, 580, Size(300, 60), new Text());
            Obj(null, Obj(null, scene, "star", 250, 580), "num", 0, 0, Size(150, 60), new Text());
            GameObject bottom = Obj(null, scene, "BottomPanel", 0, -580, Size(720, 120));
            Obj(null, bottom, "left", -300, 0, Size(100, 100), new Image());
            Obj(null, bottom, "right", 300, 0, Size(100, 100), new Image());
        }
    }

    static void Prefabs()
    {
        for (int d = 0; d < 10; d++)
            Engine.Register("ui/shuzi/" + d, new Sprite());
        GameObject pause = Prefab("Prefabs/PausePanel", Obj(null, null, "PausePanel", 0, 0, Size(720, 1280), new PausePanel()));
        Obj(null, Obj(null, pause, "bg", 0, 0, Size(500, 600)), "music", 0, 100, Size(100, 100), new Image());
        GameObject result = Prefab("Prefabs/ResultPanel", Obj(null, null, "ResultPanel", 0, 0, Size(720, 1280), new ResultPanel()));
        GameObject item = Prefab("Prefabs/LevelItem", Obj(null, null, "LevelItem", 0, 0, Size(200, 200), new LevelItem()));
        Obj(null, item, "bg", 0, 0, Size(200, 200), new Image());
        Obj(null, item, "index", 0, 0, Size(200, 200), new Text());
        // Result stars sit at x = 150n - 300 (-150, 0, 150) and item stars at 50n - 100 (-50, 0,
        // 50).
        for (int n = 1; n <= 3; n++)
        {
            Obj(null, result, "star" + n, 150 * n - 300, 200, Size(100, 100), Img("ui/xing2"));
            Obj(null, item, "star" + n, 50 * n - 100, -70, Size(40, 40), Img("ui/xing2"));
            GameObject wrap = Off(Obj(null, item, "wrap" + n, 0, 0));
            for (int d = 0; d < n; d++)
                Obj(null, wrap, "index" + d, 20 * (n - 1) - 40 * d, 0, Size(40, 60), new Image());
        }
        // These paths are the ones ResultPanel.initCat loads for each cat.
        foreach (string colour in new[] { "White", "Yellow" })
            Obj(null, Prefab("effect/Prefab/Cat_" + colour + "_Ani", Obj(null, null, "Cat_" + colour + "_Ani", 0, 0)), "ani_01", 0, 0, new SkeletonAnimation());
        // MeshMask.generatePolygon fills in the collider and MeshFilter of this same object.
        Prefab("Prefabs/Polygon", Obj(null, null, "Polygon", 0, 0, new MeshMask(), new PolygonCollider2D(), new MeshFilter(), new LineRenderer(), new Rigidbody2D()));
        Prefab("Prefabs/Ball", Obj(Tags.ball, null, "Ball", 0, 0, Size(60, 60), new Image(), new Rigidbody2D(), new CircleCollider2D()));
        Prefab("Prefabs/Rocket", Rocket(null, 0, 0));
        // The rope nodes and Hook are registered before ThrowRope and the levels, because Rope
        // fetches them by path.
        foreach (string node in new[] { "RopeNode", "RopeNode2" })
            Prefab("Prefabs/" + node, Obj(null, null, node, 0, 0, new Rigidbody2D(), new HingeJoint2D(), new CircleCollider2D()));
        Prefab("Prefabs/Hook", Obj(Tags.hook, null, "Hook", 0, 0, Size(40, 40), new Image(), new Hook(), new Rigidbody2D { bodyType = RigidbodyType2D.Static }, new CircleCollider2D()));
        Prefab("Prefabs/ThrowRope", Obj(null, null, "ThrowRope", 0, 0, Rope(new RopeScript1()), new HingeJoint2D()));
        // One level prefab for each entry of Data.drawTimes, numbered from 1 to match
        // GameController's curLevel + 1.
        for (int level = 1; level <= Data.drawTimes.Length; level++)
            Prefab("Prefabs/GameLevel" + level, Level(level));
    }

    /// <summary>
    /// The body stays static until Rocket.launch makes it dynamic and gives it (0, 10).
    /// </summary>
    static GameObject Rocket(GameObject parent, float x, float y) =>
        Obj(Tags.rocket, parent, "Rocket", x, y, Size(60, 100), new Image(), new Rocket { velocityy = 10 }, new Rigidbody2D { bodyType = RigidbodyType2D.Static });

    /// <summary>A rope script with the node and hook prefabs.</summary>
    static T Rope<T>(T rope) where T : MonoBehaviour
    {
        // T needs public fields with these three names, set by reflection.
        foreach (var (field, prefab) in new[] { ("nodePrefab", "RopeNode"), ("nodePrefab2", "RopeNode2"), ("hookPrefab", "Hook") })
            typeof(T).GetField(field).SetValue(rope, Get("Prefabs/" + prefab));
        return rope;
    }

    /// <summary>Levels come in three layouts by turn; see README.md for their spots.</summary>
    static GameObject Level(int number)
    {
        GameObject level = Obj(null, null, "GameLevel" + number, 0, 0);
        // Levels 1, 4, 7 get layout 0, levels 2, 5, 8 layout 1, and levels 3, 6, 9 layout 2; only
        // layout 1 has the white, flipped cat at x 560.
        int layout = (number - 1) % 3;
        GameObject cat = Obj(Tags.cat, level, "cat", layout == 1 ? 560 : 360, 260,
            new Cat { isWhiteCat = layout == 1, isNeedFlip = layout == 1 }, new BoxCollider2D(), new Rigidbody2D());
        Obj(null, cat, "clickImage", 0, 0, Size(140, 140), new Image());
        Obj(Tags.platform_fixed, level, "ground", 360, 160, Size(720, 40), new Image(), new Rigidbody2D { bodyType = RigidbodyType2D.Static });
        if (layout == 0)
        {
            Guide(level, false, new Vector3(-60, -260, 0), new Vector3(60, -260, 0), new Vector3(60, -140, 0), new Vector3(-60, -140, 0));
            Obj(Tags.platform_dynamic, level, "plank", 560, 520, Size(200, 30), new Image(), new Rigidbody2D());
            Obj(Tags.fixed_disable, level, "noDraw", 120, 1100, Size(200, 100), new Image(), new FixedDisable());
            Obj(Tags.bomb, level, "bomb", 620, 900, Size(80, 80), new Image());
            Obj(Tags.fixed_anchor, level, "anchor", 360, 700, Size(20, 20), new Image(), new Rigidbody2D { bodyType = RigidbodyType2D.Static });
            Obj(Tags.water_ball, level, "waterBall", 150, 620, Size(60, 60), new Image(), new WaterBall(), new Rigidbody2D(), new CircleCollider2D());
        }
        else if (layout == 1)
        {
            Guide(level, true, new Vector3(-240, -560, 0), new Vector3(-160, -560, 0), new Vector3(-160, -440, 0), new Vector3(-240, -440, 0));
            Rocket(level, 160, 400);
            Obj(null, level, "rope", 360, 1150, Rope(new RopeScript1()), new HingeJoint2D());
            Obj(null, level, "ropeDouble", 600, 1150, Rope(new RopeScriptDouble { needScaleMass = true }), new HingeJoint2D());
        }
        else
        {
            Obj(null, level, "rope", 160, 1150, Rope(new RopeScript2()), new HingeJoint2D());
            Obj(null, level, "launcher", 600, 1200, new throwhook1 { hook = Get("Prefabs/ThrowRope") });
            Obj(null, level, "box", 360, 600, Size(100, 100), new Image(), new Movement1(), new Rigidbody2D());
        }
        return level;
    }

    /// <summary>The tutorial: a box, a hand that follows path, an arrow and a text; with second,
    /// a hidden guide2 whose hand shows the stroke around the first rope's hook.</summary>
    static void Guide(GameObject level, bool second, params Vector3[] path)
    {
        // GameController.updateDrawStar finds this tag to fade the guide out on the first draw.
        GameObject guide = Obj(Tags.guide, level, "guide", 360, 900, new GameGuide());
        GuideParts(guide, path);
        // guide2 keeps its own active flag, but each of its children is switched off, so nothing
        // of it shows.
        if (second)
            foreach (GameObject part in Engine.Children(GuideParts(Obj(null, guide, "guide2", 0, 0),
                new Vector3(-40, 210, 0), new Vector3(40, 210, 0), new Vector3(40, 290, 0), new Vector3(-40, 290, 0))))
                part.SetActive(false);
    }

    static GameObject GuideParts(GameObject guide, params Vector3[] path)
    {
        // Box and hand start at the first path point; the box scales from just above 0 up to 1
        // over half a second once its tween is played.
        Obj(null, guide, "box", path[0].x, path[0].y, Size(120, 120), new Image(), new DOTweenAnimation { duration = 0.5f });
        // The hand moves through the points over the default second; with four points, progress
        // 0.5 gives f = 1.5, halfway between points 1 and 2.
        Obj(null, guide, "hand", path[0].x, path[0].y, Size(80, 80), new Image(), new DOTweenPath { wayPoints = path.ToList() });
        Obj(null, guide, "arrow", 0, -100, Size(60, 60), new Image());
        Obj(null, guide, "Text", 0, 150, Size(400, 60), new Text { text = "画一个形状" });
        return guide;
    }
}
