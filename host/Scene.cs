// The game's scene, built in code as the editor would have saved it: every object the scripts find
// by name or tag, the prefabs (level layouts, coin, trap) with blank placeholder art, and every
// Inspector field wired.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Build reaches panels by their index in this list (0 MainMenu, 1 LevelSelect, 3
    /// LevelComplete, 4 GameOver, 6 ReviveCountdown, 8 Characters, 9 EndlessGame, 14 GoodJobPopup),
    /// so inserting or reordering names changes what gets wired where.
    /// </summary>
    static readonly string[] panelnames =
    {
        "MainMenu", "LevelSelect", "ArcadeGame", "LevelComplete", "GameOver", "ReviveOffer", "ReviveCountdown", "Unused",
        "Characters", "EndlessGame", "NoMoneyPopup", "SkinUnlockPopup", "PausePopup", "Options", "GoodJobPopup", "Store",
        "Splash", "RateUsPopup", "End"
    };

    /// <summary>
    /// Every object starts active and tagged "Untagged" unless a tag is given, and it is a root
    /// unless a parent is given.
    /// </summary>
    static GameObject make(string name, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        return g;
    }

    static Text text(string name, Transform parent)
    {
        return make(name, parent).AddComponent<Text>();
    }

    static GameObject image(string name, Transform parent)
    {
        var g = make(name, parent);
        g.AddComponent<Image>();
        return g;
    }

    /// <summary>
    /// The counter Text sits on the same object, named "Coins", as the CoinPanel that writes to it.
    /// </summary>
    static CoinPanel coinpanel(Transform parent)
    {
        var c = make("Coins", parent).AddComponent<CoinPanel>();
        c.counter = c.gameObject.AddComponent<Text>();
        return c;
    }

    static GameObject collider(GameObject g, float radius)
    {
        g.AddComponent<Collider2D>().radius = radius;
        return g;
    }

    /// <summary>
    /// Gives a point on a circle around the origin at 10 degrees a step: step 9 with radius 3 gives
    /// about (0, 3), and step 36 comes back to the place of step 0.
    /// </summary>
    static Vector3 at(float radius, int step)
    {
        return new Vector3(radius * MathF.Cos(step * MathF.PI / 18), radius * MathF.Sin(step * MathF.PI / 18), 0);
    }

    static GameObject node(string name, Transform parent, float radius, int step, string tag)
    {
        var g = collider(make(name, parent, tag), 0.1f);
        g.transform.position = at(radius, step);
        // The node's angle is its place on the circle plus 90 degrees: step 9 sits at 90 and gets
        // 180.
        g.AddComponent<Node>().angle = step * 10 + 90;
        return g;
    }

    static Trap trap(Transform parent, Vector3 position)
    {
        var g = collider(make("Trap", parent, "Trap"), 0.2f);
        g.transform.position = position;
        g.AddComponent<SpriteRenderer>();
        return g.AddComponent<Trap>();
    }

    // Two looping paths around one centre: each a Path whose chain of 36 Nodes ends on a node that
    // repeats its parent's place, so that no coin or trap sits on the last node.
    static GameObject layout(string name, string[] manualdots, bool traps)
    {
        var root = make(name);
        var paths = make("Paths", root.transform);
        foreach (var (pathname, tag, radius) in new[] { ("PathGreen", "Green", 3f), ("PathBlue", "Blue", 4f) })
        {
            // The step-0 node heads each chain and holds the Path; the green one has direct -1 and
            // the blue one 1.
            var start = node(pathname, paths.transform, radius, 0, tag);
            start.AddComponent<Path>().direct = tag == "Green" ? -1 : 1;
            Transform last = start.transform;
            for (int i = 0; i < 36; i++)
                last = node("Node", last, radius, Math.Min(i + 1, 35), manualdots.Contains(tag + " " + i) ? "ManualDot" : tag).transform;
        }
        if (traps)
        {
            var pattern = make("Pattern", root.transform);
            // Five traps sit at fixed steps, such as (3, 9), which lies on the green circle at
            // about (0, 3).
            foreach (var (radius, step) in new[] { (3f, 9), (4f, 4), (3f, 27), (4f, 18), (4f, 31) })
                trap(pattern.transform, at(radius, step));
        }
        return root;
    }

    public static void Build()
    {
        var gmobject = make("GameManager");
        var gm = gmobject.AddComponent<GameManager>();
        gm.storage = gmobject.AddComponent<Storage>();
        gm.ads = gmobject.AddComponent<Ads>();
        gm.ev = gmobject.AddComponent<EventTracker>();
        gm.aus = gmobject.AddComponent<AudioSystem>();
        gm.iap = gmobject.AddComponent<IapControl>();
        gm.gpgs = gmobject.AddComponent<GooglePlayGameService>();
        gm.skselector = gmobject.AddComponent<SkinSelector>();
        gm.promo = gmobject.AddComponent<CrossPromotion>();
        gm.ads.gm = gm;
        gm.aus.gm = gm;
        gm.aus.audio = gmobject.AddComponent<AudioSource>();
        gm.aus.bgaudio = gmobject.AddComponent<AudioSource>();
        // Every public AudioClip field of AudioSystem gets a clip named after the field, so none
        // is left null.
        foreach (var f in typeof(AudioSystem).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(gm.aus, new AudioClip { name = f.Name });

        var hero = make("Hero", null, "Hero");
        collider(hero, 0.25f).AddComponent<ParticleSystem>();
        gm.hero = hero.AddComponent<Hero>();
        gm.hero.gm = gm;
        gm.hero.sprite = make("Sprite", hero.transform).transform;
        gm.hero.sprite.gameObject.AddComponent<SpriteRenderer>();

        var coin = collider(make("Coin", null, "Coin"), 0.2f);
        coin.AddComponent<SpriteRenderer>();
        // The coin and a trap are built in the scene first and then taken out of it by
        // Engine.Prefab, so only copies made by Instantiate ever run; the same trap object is also
        // handed to Exec.
        var trapfab = trap(null, Vector3.zero).gameObject;
        gm.spawner = make("Spawner").AddComponent<Spawner>();
        gm.spawner.coin = Engine.Prefab(coin);
        gm.spawner.trap = Engine.Prefab(trapfab);
        gm.spawner.hero = gm.hero;

        var camera = make("Main Camera");
        camera.AddComponent<Camera>();
        gm.camc = camera.AddComponent<CamControl>();

        var exec = make("Exec").AddComponent<Exec>();
        exec.trapfab = trapfab;
        exec.limiter_of_iterations = 35;

        gm.level = make("LevelLoader").AddComponent<LevelLoader>();
        var menu = Engine.Prefab(layout("MenuCircle", new[] { "Green 15", "Green 20", "Blue 5", "Blue 27", "Green 32" }, false));
        var level = Engine.Prefab(layout("Level", new string[0], true));
        // The array has 51 entries: index 0 is the menu circle with its ManualDot nodes, and
        // indices 1 to 50 all share one trap layout.
        gm.level.levels = Enumerable.Range(0, 51).Select(i => i == 0 ? menu : level).ToArray();

        var canvas = make("Canvas");
        var ui = gm.ui = canvas.AddComponent<UImanager>();
        ui.panels = panelnames.Select(n => make(n, canvas.transform)).ToArray();
        ui.main_menu_screen_coin_panel = coinpanel(ui.panels[0].transform);
        gm.level.LevelList = make("LevelList", ui.panels[1].transform);
        // Fifty level buttons get ids 1 to 50, each with its own number label, lock and completed
        // mark.
        for (int i = 0; i < 50; i++)
        {
            var item = make("LevelItem (" + i + ")", gm.level.LevelList.transform).AddComponent<LevelItem>();
            item.id = i + 1;
            item.gm = gm;
            item.number = text("Number", item.transform);
            item.lockmark = image("Lock", item.transform);
            item.completemark = image("Completed", item.transform);
        }
        ui.complscorelabel = text("Score", ui.panels[3].transform);
        ui.complbestlabel = text("Best", ui.panels[3].transform);
        ui.complete_screen_coin_panel = coinpanel(ui.panels[3].transform);
        ui.endscorelabel = text("Score", ui.panels[4].transform);
        ui.endbestlabel = text("Best", ui.panels[4].transform);
        ui.gameover_screen_coin_panel = coinpanel(ui.panels[4].transform);
        ui.ReviveTimerText = text("Timer", ui.panels[6].transform);
        gm.skselector.skinList = make("SkinList", ui.panels[8].transform);
        // There are 31 sprites, named "Skin 0" to "Skin 30", while the 30 character items below
        // take ids 1 to 30.
        gm.skselector.skin = Enumerable.Range(0, 31).Select(i => new Sprite { name = "Skin " + i }).ToArray();
        for (int i = 0; i < 30; i++)
        {
            var item = make("CharacterItem (" + i + ")", gm.skselector.skinList.transform).AddComponent<CharacterItem>();
            item.id = i + 1;
            item.gm = gm;
            item.price = text("Price", item.transform);
            item.lockmark = image("Lock", item.transform);
            item.equipedmark = image("Equipped", item.transform);
        }
        gm.skselector.copanel = coinpanel(ui.panels[8].transform);
        // The object is built through the constructor so that its Transform is a RectTransform;
        // every object gets its Transform when it is created, so AddComponent could not supply
        // one.
        var preview = new GameObject("Preview", typeof(RectTransform));
        preview.transform.parent = ui.panels[8].transform;
        preview.AddComponent<CharacterAnimation>();
        ui.endless_screen_copanel = coinpanel(ui.panels[9].transform);
        ui.panels[14].AddComponent<GJpopup>().gm = gm;
        ui.coinSlider = make("CoinSlider", canvas.transform).AddComponent<NoUISlider>();
        ui.coinSlider.fill = image("Fill", ui.coinSlider.transform);
        gm.promo.panel = image("Promo", canvas.transform);
        // The promo panel starts hidden, and CrossPromotion.ShowPromo is what shows it.
        gm.promo.panel.SetActive(false);
        gm.fade = image("Fade", canvas.transform).GetComponent<Image>();

        // The tutorial lives under its own TutorialCanvas root rather than under Canvas, which is
        // why show looks up its panel separately.
        var tutorial = make("Tutorial", make("TutorialCanvas").transform);
        gm.tk = tutorial.AddComponent<TutorialKit>();
        gm.tk.gm = gm;
        gm.tk.panel = image("Panel", tutorial.transform);
        gm.tk.text = text("Text", gm.tk.panel.transform);
        gm.tk.hole = image("Hole", tutorial.transform);
        gm.tk.hole2 = image("Hole2", tutorial.transform);

        // Edit mode adds a bare Level with one green path. Its 36 nodes are all direct children of
        // the start, named "dot", "dot (1)" and so on, at steps 1 to 36, so the last returns to
        // the start's place. Unlike layout, no node is chained and none is made a prefab.
        if (Engine.editMode)
        {
            var path = make("Paths", make("Level").transform).transform;
            var start = node("PathGreen", path, 3, 0, "Green");
            start.AddComponent<Path>().direct = -1;
            for (int i = 0; i < 36; i++)
                node(i == 0 ? "dot" : "dot (" + i + ")", start.transform, 3, i + 1, "Green");
        }
    }
}
