/*
 * The start: does the Unity player's part and no more. Builds StartScene and GameScene in code, as
 * their scene files would, on the stand-ins in stubs/, loads StartScene and runs its frames. Each
 * line typed on standard input is one of the phone's touches:
 *   show            the visible scene: active objects as an indented tree with their texts
 *   tap NAME        touches the active object of that name (a UI button is clicked)
 *   drag FROM TO    presses on FROM, moves to TO, holds there a few frames, releases
 *   wait SECONDS    lets the game run that long in game time
 * End of input ends the program.
 */
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Registers the two scene builders, starts StartScene, then reads commands until end of input.
    /// Game time passes only while a command runs Player.Frame.
    /// </summary>
    static void Main()
    {
        SceneManager.scenes["StartScene"] = BuildStartScene;
        SceneManager.scenes["GameScene"] = BuildGameScene;
        // LoadScene only books the name. The first Frame builds StartScene at its end and sends
        // Awake, and the second runs Start and the first Update, so the scene is live before the
        // first prompt.
        SceneManager.LoadScene("StartScene");
        Player.Frame();
        Player.Frame();
        // ReadLine gives null at end of input, which ends the loop and the program.
        for (Console.Write("> "); Console.ReadLine() is string line; Console.Write("> "))
        {
            // Runs of spaces count as one separator. A blank line gives no words, matches no
            // branch and prints nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "show")
            {
                // Roots come in creation order. Inactive ones, such as the prefab holder, are
                // skipped inside Show together with their subtree.
                Player.roots.ForEach(root => Show(root.transform, 0));
            }
            else if (words.Length == 2 && words[0] == "tap")
            {
                if (Find(words[1]) is GameObject target)
                {
                    Tap(target);
                }
            }
            else if (words.Length == 3 && words[0] == "drag")
            {
                // The && stops at the first missing name, so at most one not-found message is
                // printed.
                if (Find(words[1]) is GameObject from && Find(words[2]) is GameObject to)
                {
                    // This takes seven frames in all. The press frame raises button-down, the five
                    // held frames only move the finger, and the release frame raises button-up.
                    Touch(from, true);
                    for (int i = 0; i < 5; i++)
                    {
                        Touch(to, true);
                    }
                    Touch(to, false);
                }
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // The frame count is the seconds divided by 1/60, rounded. So wait 1.5 runs 90
                // frames, while wait 0.001, zero or a negative time runs none.
                for (int i = 0; i < Math.Round(seconds / Player.FrameTime); i++)
                {
                    Player.Frame();
                }
            }
            else if (words.Length > 0)
            {
                // This is reached by an unknown word, a wrong word count or a wait whose number
                // does not parse.
                Console.WriteLine("commands: show, tap NAME, drag FROM TO, wait SECONDS");
            }
        }
    }

    /// <summary>
    /// Player.Find gives the first active object of that name in creation order, so the older of
    /// two same-named objects wins.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject found = Player.Find(name);
        if (found == null)
        {
            Console.WriteLine("no active object named " + name);
        }
        return found;
    }

    /// <summary>
    /// A UI button's listeners are called directly, guarded so that a throw only prints. One frame
    /// follows so that a scene load or destroy they booked takes effect. Any other object gets a
    /// press and release, which hits only BoxCollider2D objects.
    /// </summary>
    static void Tap(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            Player.Guard(button.onClick.Invoke);
            Player.Frame();
        }
        else
        {
            Touch(target, true);
            Touch(target, false);
        }
    }

    // One frame with the finger at the target's screen point.
    static void Touch(GameObject target, bool pressed)
    {
        // With the camera at the origin and orthographicSize 5, one unit is 133.4 pixels, so world
        // (1.2, 0) lands at screen (535.08, 667). The down or up flag lasts for exactly one
        // Update.
        Input.Touch(Camera.main.WorldToScreenPoint(target.transform.position), pressed);
        Player.Frame();
    }

    /// <summary>
    /// Each level is indented two more spaces. An inactive object ends its whole branch. Any texts,
    /// the sprite name and a two-point line are appended in that order.
    /// </summary>
    static void Show(Transform t, int depth)
    {
        GameObject o = t.gameObject;
        if (!o.activeInHierarchy)
        {
            return;
        }
        string line = new string(' ', 2 * depth) + o.name;
        if (o.GetComponent<TextMeshPro>() is TextMeshPro tmp)
        {
            line += " \"" + tmp.text + "\"";
        }
        if (o.GetComponent<Text>() is Text text)
        {
            line += " \"" + text.text + "\"";
        }
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
        {
            line += " [" + sprite.sprite.name + "]";
        }
        if (o.GetComponent<LineRenderer>() is LineRenderer lr && lr.positionCount == 2)
        {
            line += " line " + Point(lr.GetPosition(0)) + " - " + Point(lr.GetPosition(1));
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1);
        }
    }

    /// <summary>
    /// Gives x and y only, with two decimals and a dot whatever the culture, for example (1.20,
    /// -0.80).
    /// </summary>
    static string Point(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);

    static void BuildStartScene()
    {
        StartScene start = Make("StartScene").AddComponent<StartScene>();
        GameObject button = Make("btn_start", Make("Canvas").transform);
        button.AddComponent<Button>().onClick.AddListener(start.BtnStart);
        UIText("Text", button.transform, "START");
        AudioPlay audio = Make("AudioPlay").AddComponent<AudioPlay>();
        // The clips are private serialized fields, which a scene file fills in.
        foreach (string clip in new[] { "click", "wrong", "right", "timeOut", "alert", "disappear" })
        {
            // Each name must match a private instance field of AudioPlay ending in Clip, such as
            // clickClip. The clip carries the name that a played sound prints.
            typeof(AudioPlay).GetField(clip + "Clip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audio, new AudioClip { name = clip });
        }
        Make("Ads").AddComponent<Ads>();
        Make("AdmobRewardedAds").AddComponent<AdmobRewardedAds>();
        Make("RewardAds").AddComponent<RewardAds>();
    }

    static void BuildGameScene()
    {
        // Camera.main is the first active object with a camera, so this camera at the origin maps
        // every touch.
        Make("Main Camera").AddComponent<Camera>();
        GameScene game = Make("GameScene").AddComponent<GameScene>();

        // The prefabs sit under an inactive root, so that only their copies live.
        Transform prefabs = Make("prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // A collider's touch box is its sprite's pixel size divided by 100 in units, so a 300 ×
        // 100 sprite spans 3 × 1 units at scale 1.
        game.frameResultPrefab = Sprite("frame_result", prefabs, 0, 0, 300, 100);
        Label("word", game.frameResultPrefab.transform, "").gameObject.SetActive(false);
        game.frameLeftPrefab = Contact("frame_left", prefabs, "node_left", 1.2f);
        game.frameRightPrefab = Contact("frame_right", prefabs, "node_right", -1.2f);
        game.framePressedPrefab = Sprite("frame_pressed", prefabs, 0, 0, 300, 100);
        game.nodeLeftPrefab = Sprite("node_left", prefabs, 0, 0, 60, 60);
        game.nodeRightPrefab = Sprite("node_right", prefabs, 0, 0, 60, 60);
        game.nodePressedPrefab = Sprite("node_pressed", prefabs, 0, 0, 60, 60);
        game.frameBgPrefab = Sprite("frame_bg", prefabs, 0, 0, 100, 100);

        game.frameAlertPrefab = Sprite("frame_alert", prefabs, 0, 0, 600, 300);
        Alert alert = game.frameAlertPrefab.AddComponent<Alert>();
        alert.tmpro = Label("text", alert.transform, "").gameObject;
        alert.wrongMark = Sprite("wrong", alert.transform, 0, -0.8f, 100, 100);
        alert.rightMark = Sprite("right", alert.transform, 0, -0.8f, 100, 100);
        alert.wrongMark.SetActive(false);
        alert.rightMark.SetActive(false);

        game.frameGSSPrefab = Sprite("frame_success", prefabs, 0, 0, 600, 800);
        GameSS success = game.frameGSSPrefab.AddComponent<GameSS>();
        success.tmproTitle = Label("title", success.transform, "LEVEL CLEAR", 3).gameObject;
        success.tmproLevel = Label("level", success.transform, "", 2).gameObject;
        success.tmproLst = Label("words", success.transform, "", 0.5f).gameObject;
        // Button puts each of these at y -2.5. At 1.5 units apart, with boxes 1 unit wide, the
        // three never overlap.
        success.nextBtnSpr = Button("btn_next", success.transform, -1.5f);
        success.homeBtnSpr = Button("btn_home", success.transform, 0);
        success.rateBtnSpr = Button("btn_rate", success.transform, 1.5f);

        game.frameGOPrefab = Sprite("frame_gameover", prefabs, 0, 0, 600, 800);
        GameOver over = game.frameGOPrefab.AddComponent<GameOver>();
        over.tmproTitle = Label("title", over.transform, "TIME OUT", 3).gameObject;
        over.tmproLevel = Label("level", over.transform, "", 2).gameObject;
        over.tmproLst = Label("tip", over.transform, "Watch a video for 30 more seconds", 0.5f).gameObject;
        over.retryBtnSpr = Button("btn_retry", over.transform, -2.25f);
        over.homeBtnSpr = Button("btn_home", over.transform, -0.75f);
        over.rateBtnSpr = Button("btn_rate", over.transform, 0.75f);
        over.videoBtnSpr = Button("btn_video", over.transform, 2.25f);

        game.lrGroup = Make("lines");
        // These start with no positions, and show prints a line only once one holds exactly two
        // points.
        for (int i = 0; i < 6; i++)
        {
            Make("line_" + i, game.lrGroup.transform).AddComponent<LineRenderer>();
        }

        GameFace face = Make("GameFace").AddComponent<GameFace>();
        face.txtLevel = UIText("level", face.transform, "");
        face.txtTime = UIText("time", face.transform, "40");
        face.canvasSV = Make("levels", face.transform);
        face.content = Make("content", face.canvasSV.transform);
        for (int i = 0; i < Common.MAX_LEVEL; i++)
        {
            GameObject button = Make("btn", face.content.transform);
            button.AddComponent<Button>();
            UIText("Text", button.transform, "");
            Make("lock", button.transform);
        }
        // The level list is hidden after its buttons are made, so show skips it until something
        // activates it.
        face.canvasSV.SetActive(false);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    // A blank placeholder sprite of w × h pixels, named as its object.
    static GameObject Sprite(string name, Transform parent, float x, float y, int w, int h)
    {
        GameObject made = Make(name, parent, x, y);
        made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name, rect = new Rect(0, 0, w, h) };
        return made;
    }

    // A panel's sprite button, found by name by the touch that hits it.
    static GameObject Button(string name, Transform parent, float x)
    {
        GameObject made = Sprite(name, parent, x, -2.5f, 100, 100);
        // Only objects with a BoxCollider2D can be hit by the touch ray.
        made.AddComponent<BoxCollider2D>();
        return made;
    }

    static TextMeshPro Label(string name, Transform parent, string text, float y = 0)
    {
        TextMeshPro label = Make(name, parent, 0, y).AddComponent<TextMeshPro>();
        label.text = text;
        return label;
    }

    static Text UIText(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A left or right frame: its node (child 0, the touch target) and its text (child 1).
    static GameObject Contact(string name, Transform parent, string node, float nodeX)
    {
        GameObject frame = Sprite(name, parent, 0, 0, 300, 100);
        TxtContact contact = frame.AddComponent<TxtContact>();
        // Only the node gets a collider, so a touch must land within 0.3 units of the node, not
        // just anywhere on the frame.
        contact.contactNode = Sprite(node, frame.transform, nodeX, 0, 60, 60);
        contact.contactNode.AddComponent<BoxCollider2D>();
        contact.tmpro = Label("text", frame.transform, "").gameObject;
        return frame;
    }
}
