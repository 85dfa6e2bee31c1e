/*
 * Builds every scene's objects in code. BuildContext runs once: it makes a persistent, inactive
 * Prefabs root that holds the car, row and effect templates, and a persistent GameContext object
 * that is switched on only after its components and fields are in place. Build makes the garage
 * panels for Garage and a race for any other name. Each scene's roots start inactive and are
 * filled through Make, Add, Many and Child, with Wire filling every public reference still empty.
 * The roots are activated last, so components wake only once their references are set.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the engine's scenes would hold them. Unset references
/// are wired to blank objects; only what must be more than blank is set here. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>The kept, inactive root of the car and effect templates.</summary>
    public static GameObject Prefabs;

    /// <summary>
    /// Any name but Garage goes to Race, which needs the name to be Guide or to parse as an int;
    /// any other name makes int.Parse throw there.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Garage")
        {
            Garage();
        }
        else
        {
            Race(scene);
        }
    }

    /// <summary>The object that the first scene holds once for the whole run.</summary>
    public static void BuildContext()
    {
        // Prefabs stays inactive, so no template parented under it by Child ever runs Awake or
        // Update; DontDestroyOnLoad keeps it and all its children through every LoadScene.
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(Prefabs);
        GameObject context = new GameObject("GameContext");
        // The context waits inactive until every component is added and its prefabs and AICars are
        // set, so all their Awake calls run together when it is switched on.
        context.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(context);
        GameContext gc = context.AddComponent<GameContext>();
        // Seven player templates, Car0 to Car6; each yields its PlayShare, which Car adds only for
        // player cars.
        gc.prefabs = Enumerable.Range(0, 7).Select(i => Car("Car" + i, true).GetComponent<PlayShare>()).ToArray();
        // Four AI templates, kept as GameObjects because they carry no PlayShare.
        gc.AICars = Enumerable.Range(0, 4).Select(i => Car("AICar" + i, false)).ToArray();
        context.AddComponent<SoundManager>();
        context.AddComponent<AdmobAds>();
        context.AddComponent<TimeWJ>();
        context.AddComponent<UIAnimation>();
        context.SetActive(true);
    }

    static void Garage()
    {
        GameObject canvas = new GameObject("Canvas");
        // The canvas stays inactive while panels are made, so no panel wakes until it is switched
        // on at the end, by which time cross references such as the menu's messageWindow and sign
        // are set.
        canvas.SetActive(false);
        canvas.AddComponent<CanvasScaler>();
        // Kept because the Bonus setup needs its UI object for carviewBottom.
        CarsView cars = Make<CarsView>(canvas, "CarsView", false);
        Make<Bonus>(canvas, "Bonus", false, b =>
        {
            GameObject wheel = Child(b.UiGameObject, "wheel");
            b.imgBonus = Many<Image>(wheel, "prize", 8);
            for (int i = 0; i < 8; i++)
            {
                // Eight prizes 45 degrees apart on a radius of 200: prize 0 sits at (0, 200, 0),
                // straight up, and prize 2, turned 90 degrees about z, at (-200, 0, 0).
                b.imgBonus[i].transform.localPosition = Quaternion.Euler(0, 0, 45 * i) * new Vector3(0, 200, 0);
                Child(b.imgBonus[i].gameObject, "Image").AddComponent<Image>();
            }
            // The pointer's check sits at the wheel's centre, its up axis towards the top prize.
            b.check = Child(Child(b.UiGameObject, "pointer"), "check").AddComponent<Image>();
            b.btnFreeChance = Child(b.UiGameObject, "btnFreeChance").AddComponent<Button>();
            // Added disabled, so GiftAni does not update until something enables it.
            b.btnFreeChance.gameObject.AddComponent<GiftAni>().enabled = false;
            // ac falls from 1 at time 0 to 0 at time 1; ac2 holds 1 throughout.
            b.ac = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
            b.ac2 = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
            b.carviewBottom = Child(cars.UIGameObject, "bottom");
            // The close button calls Hide through a listener added at run time.
            Child(b.UiGameObject, "btnClose").AddComponent<Button>().onClick.AddListener(b.Hide);
        });
        // Made shown, so its UI object is active; Wire has already put every blank part directly
        // under that UI object, which is why the parts are moved after Make returns, with local
        // positions kept.
        MessageWindow messageWindow = Make<MessageWindow>(canvas, "MessageWindow", true);
        // The prompt's, the reward page's and the toast's parts sit in their own pages.
        foreach (Component part in new Component[] { messageWindow.txtMessageTanKuang, messageWindow.btnBuy, messageWindow.btnCanel })
        {
            part.transform.SetParent(messageWindow.tanchang.transform, false);
        }
        foreach (Component part in new Component[] { messageWindow.gift, messageWindow.giftnum, messageWindow.btnClose })
        {
            part.transform.SetParent(messageWindow.Props.transform, false);
        }
        messageWindow.txtMessageTuSi.transform.SetParent(messageWindow.tusi.transform, false);
        // Only the reward page starts hidden.
        messageWindow.Props.SetActive(false);
        Sign sign = Make<Sign>(canvas, "Sign", true, s =>
        {
            // With onChildImage each Image goes on a child named Image under geted0 to geted6,
            // while the locked Images sit on locked0 to locked6 themselves.
            s.Geteds = Many<Image>(s.gameObject, "geted", 7, true);
            s.Locked = Many<Image>(s.gameObject, "locked", 7);
        });
        Make<MenuView>(canvas, "MenuView", false, m =>
        {
            // The menu shares the very MessageWindow and Sign made above; CarsView reaches the
            // sign through this field.
            m.messageWindow = messageWindow;
            m.sign = sign;
        });
        Make<MapView>(canvas, "MapView", false, m =>
        {
            // MapManager.Instance must already be set here, since the episode count sizes the
            // three per-episode arrays: with three episodes they hold btnEpisode0 to btnEpisode2
            // and likewise for the texts and locks.
            int episodes = MapManager.Instance.Episodes.Length;
            m.btnEpisodes = Many<Button>(m.UIGameObject, "btnEpisode", episodes);
            m.txtEpisodeNames = Many<Text>(m.UIGameObject, "txtEpisodeName", episodes);
            m.imgEpisodeLocked = Many<Image>(m.UIGameObject, "imgEpisodeLocked", episodes);
            // The elements stay null: Wire replaces only an array that is itself null.
            m.mapSprites = new Sprite[4];
            m.examMapSprites = new Sprite[4];
            m.coinAndDiamond = new Sprite[2];
            // under looks up each name as a public MapView field and adds a component of that
            // field's type on a same-named child, so a name with no such field leaves field null
            // and throws.
            Action<GameObject, string[]> under = (parent, names) =>
            {
                foreach (string name in names)
                {
                    FieldInfo field = typeof(MapView).GetField(name);
                    field.SetValue(m, Child(parent, name).AddComponent(field.FieldType));
                }
            };
            m.imgExam = Child(m.UIGameObject, "imgExam").AddComponent<Image>();
            under(m.imgExam.gameObject, new[] { "txtExamName", "txtLevelName", "txtExemDes", "txtDes", "txtPrize", "imgPrize", "imgExamMap", "btnExam", "btnClose" });
            m.imgLevelCotiner = Child(m.UIGameObject, "imgLevelCotiner").AddComponent<Image>();
            under(m.imgLevelCotiner.gameObject, new[] { "levelContainer", "txtEpisodeName", "imgCurrentMap" });
            // Both sub-panels start hidden; being set before Wire runs, these fields are left as
            // they are.
            m.imgExam.gameObject.SetActive(false);
            m.imgLevelCotiner.gameObject.SetActive(false);
            // levelContainer was filled by under, so it exists here to take the layout group.
            m.levelContainer.gameObject.AddComponent<VerticalLayoutGroup>();
            // The row template lives under Prefabs; its BoxCollider matches the 600 by 98 rect,
            // giving a ray something to hit over the row.
            GameObject row = Child(Prefabs, "selectMap");
            row.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 98);
            row.AddComponent<BoxCollider>().size = new Vector3(600, 98, 1);
            MapSelelct select = row.AddComponent<MapSelelct>();
            select.stars = Many<Image>(row, "star", 3);
            Wire(select);
            // Wire has just filled txtBestTime; the one-argument SetParent moves it under bestTime
            // while keeping its world position.
            select.txtBestTime.transform.SetParent(Child(row, "bestTime").transform);
            // The row's button calls the row, as the prefab's persistent call would.
            select.btnClick.onClick.AddListener(select.OnClick);
            m.selectMap = row;
            // A still press on the level list reaches a row through a ray from the canvas camera.
            TouchMap touch = m.imgLevelCotiner.gameObject.AddComponent<TouchMap>();
            touch.MainCamera = Child(canvas, "Camera").AddComponent<Camera>();
            // Placed 1000 units back on z under the canvas, looking along +z towards it.
            touch.MainCamera.transform.localPosition = new Vector3(0, 0, -1000);
            // Load is a child of the MapView object, not of its UI object, and starts hidden, so
            // its MapLoader does not wake until something shows it.
            m.Load = Child(m.gameObject, "Load");
            m.Load.SetActive(false);
            m.Load.AddComponent<MapLoader>();
        });
        Make<ShopView>(canvas, "ShopView", false, s =>
        {
            // For Transform, Many returns each pageN child's own transform instead of adding a
            // component.
            s.parents = Many<Transform>(s.UIGameObject, "page", 4);
            s.btnPages = Many<Button>(s.UIGameObject, "btnPage", 4);
            s.coins = new Sprite[2];
            s.diamonds = new Sprite[2];
            s.noss = new Sprite[2];
            s.gifts = new Sprite[3];
            // The goods template goes under Prefabs; after Wire fills GoodMono, two of its texts
            // move under their own giftname and discount children.
            GameObject good = Child(Prefabs, "good");
            s.goodPrefab = good.AddComponent<GoodMono>();
            Wire(s.goodPrefab);
            s.goodPrefab.txtGiftname.transform.SetParent(Child(good, "giftname").transform);
            s.goodPrefab.txtdiscount.transform.SetParent(Child(good, "discount").transform);
        });
        Make<SetView>(canvas, "SetView", false);
        Make<ShareView>(canvas, "ShareView", false, s =>
        {
            s.more = Child(s.UIGameObject, "more");
            s.btnGame1 = Child(s.more, "btnGame1").AddComponent<Button>();
            s.btnGame2 = Child(s.more, "btnGame2").AddComponent<Button>();
        });
        Make<PopularizeView>(canvas, "PopularizeView", false, p =>
        {
            p.icons = new Sprite[3];
            p.xcs = new Sprite[3];
            p.tgNane = new[] { "City Car Driving", "City Traffic Drift", "Moto Fever" };
        });
        canvas.SetActive(true);
    }

    /// <summary>
    /// Scene "3" gives backward true, "2" false and "Guide" false.
    /// </summary>
    static void Race(string scene)
    {
        // An odd scene number is driven the other way round the track; the guide goes forward.
        bool backward = scene != "Guide" && int.Parse(scene) % 2 == 1;
        // Each of the five inactive roots is switched on together at the end, misc first, so
        // components wake with their references set.
        GameObject misc = new GameObject("Misc");
        misc.SetActive(false);
        misc.AddComponent<TimeWJ>();
        misc.AddComponent<UIAnimation>();
        // Add wires InputSystem at once, but misc is inactive, so its Awake waits for the
        // activation at the end.
        Add<InputSystem>(misc);
        // The pool gets a single template, a blank Fire object made under the persistent Prefabs
        // root.
        misc.AddComponent<PoolManager>().prefabs = new[] { Child(Prefabs, "Fire") };

        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<CanvasScaler>();
        // Kept so the OverView setup can share it.
        MessageWindow messageWindow = Make<MessageWindow>(canvas, "MessageWindow", true);
        Make<GameInfoView>(canvas, "GameInfoView", false);
        Make<GameView>(canvas, "GameView", false);
        Make<PauseView>(canvas, "PauseView", false, p =>
        {
            p.btnControls = Many<Button>(p.UIGameObject, "btnControl", 2);
            p.btnCameras = Many<Button>(p.UIGameObject, "btnCamera", 2);
            // getNos sits on the PauseView object rather than its UI object and starts hidden; its
            // two buttons are built inside it.
            p.getNos = Child(p.gameObject, "getNos");
            p.getNos.SetActive(false);
            p.btnGetNos = Child(p.getNos, "btnGetNos").AddComponent<Button>();
            p.btnCloseGetNos = Child(p.getNos, "btnCloseGetNos").AddComponent<Button>();
            p.pauseAni = Add<PauseAni>(Child(p.gameObject, "pauseAni"));
            p.pauseAni.daosu = Enumerable.Range(0, 3).Select(i => new Sprite()).ToArray();
        });
        Make<GuideView>(canvas, "GuideView", false);
        // The minimap is built outside Make, so no UI object is made for it; it wakes with the
        // canvas, and fs holds 0.1 for each of the four map slots.
        GameObject mini = Child(canvas, "MiniMap");
        mini.AddComponent<Image>();
        MiniMap miniMap = mini.AddComponent<MiniMap>();
        miniMap.maps = new Sprite[4];
        miniMap.fs = new float[] { 0.1f, 0.1f, 0.1f, 0.1f };
        Wire(miniMap);
        Make<OverView>(canvas, "OverView", false, o =>
        {
            o.messageWindow = messageWindow;
            o.stars = Many<Image>(o.UIGameObject, "star", 3);
            o.successorfail = new Sprite[4];
            o.ranksprites = new Sprite[3];
            o.imgRank = Child(o.UIGameObject, "imgRank").AddComponent<Image>();
            o.imgRank.gameObject.AddComponent<SettleAni>().img = o.imgRank;
            o.btnGetFreeCoins = Child(o.UIGameObject, "btnGetFreeCoins").AddComponent<Button>();
            Child(o.btnGetFreeCoins.gameObject, "txt").AddComponent<Text>();
            // Each text sits under a RectTransform row named after it plus Row, for example
            // txtStarPrize under txtStarPrizeRow, and is stored by reflection in the OverView
            // field of the same name.
            foreach (string name in new[] { "txtFirstPassPrize", "txtStarPrize", "txtRecondPrize", "txtAllRecond" })
            {
                GameObject row = Child(o.UIGameObject, name + "Row");
                row.AddComponent<RectTransform>();
                typeof(OverView).GetField(name).SetValue(o, Child(row, name).AddComponent<Text>());
            }
            // Rate, Reward, CarsInfoOver and overLapInfo are templates under Prefabs, so they stay
            // inactive and persist.
            o.Rate = Child(Prefabs, "Rate");
            Add<RatePanel>(o.Rate);
            o.Reward = Child(Prefabs, "Reward");
            RewardPanel reward = o.Reward.AddComponent<RewardPanel>();
            reward.content = Child(o.Reward, "content");
            reward.btnDouble = Child(reward.content, "btnDouble").AddComponent<Button>();
            reward.btnClose = Child(reward.content, "btnClose").AddComponent<Button>();
            o.CarsInfoOver = Add<OverRankInfo>(Child(Prefabs, "CarsInfoOver"));
            o.CarsInfoOver.gameObject.AddComponent<RectTransform>();
            // One slot per CarLevel member, six in all.
            o.CarsInfoOver.sp = new Sprite[Enum.GetValues(typeof(CarLevel)).Length];
            o.overLapInfo = Add<OverLapInfo>(Child(Prefabs, "overLapInfo"));
            o.overLapInfo.gameObject.AddComponent<RectTransform>();
        });

        GameObject cameraRig = new GameObject("Camera");
        cameraRig.SetActive(false);
        GameObject camera = Child(cameraRig, "Cam");
        camera.AddComponent<Camera>();
        camera.AddComponent<RadialBlurEffect2>();
        // RCC_Camera sits on the rig root, while the Camera and blur effect are on its Cam child.
        cameraRig.AddComponent<RCC_Camera>();

        // The track: a ring of rank waypoints, each facing the forward way round.
        GameObject rankWay = new GameObject("RankWay");
        // The AI and rank containers get separate lists made from the same twelve transforms.
        Transform[] waypoints = Ring(rankWay, 12, 150);
        GameObject aiWay = new GameObject("AIWay");
        RCC_AIWaypointsContainer aiPoints = aiWay.AddComponent<RCC_AIWaypointsContainer>();
        aiPoints.waypoints = waypoints.ToList();
        GameObject gamePlayGo = new GameObject("GamePlay");
        gamePlayGo.SetActive(false);
        GamePlay gamePlay = gamePlayGo.AddComponent<GamePlay>();
        gamePlay.rankWay = rankWay.AddComponent<RankWaypointsContainer>();
        gamePlay.rankWay.waypoints = waypoints.ToList();
        gamePlay.points = new[] { aiPoints };
        gamePlay.prefabsGo = Child(Prefabs, "GO");
        gamePlay.prefabsLAP2 = Child(Prefabs, "LAP2");
        gamePlay.prefabsLAP3 = Child(Prefabs, "LAP3");
        gamePlay.prefabsFINISH = Child(Prefabs, "FINISH");

        GameObject levelGo = new GameObject("Level");
        levelGo.SetActive(false);
        Level level = levelGo.AddComponent<Level>();
        Child(Child(levelGo, "START"), "Font_GO");
        GameObject startPoints = Child(levelGo, "StartPoint");
        for (int i = 0; i < 8; i++)
        {
            // The grid lies just behind the start line, between waypoints 0 and 1.
            float angle = 2 * Mathf.PI * (backward ? 0.5f + i * 0.05f : 0.5f - i * 0.05f) / 12;
            Transform point = Child(startPoints, i.ToString()).transform;
            point.position = new Vector3(150 * Mathf.Cos(angle) + (i % 2) * 3, 0, 150 * Mathf.Sin(angle));
            Vector3 tangent = new Vector3(-Mathf.Sin(angle), 0, Mathf.Cos(angle));
            point.rotation = Quaternion.LookRotation(backward ? -tangent : tangent);
        }
        level.isForward = !backward;
        level.startLap = backward ? -1 : 0;
        level.startRank = backward ? 0 : 1;
        level.currentRankWayPoint = backward ? 1 : 0;
        level.showEndPos = backward ? 3 : 9;
        level.fireStartPos = Child(levelGo, "Fire");
        level.fireStartPos.SetActive(false);
        gamePlay.currentLevel = level;

        misc.SetActive(true);
        canvas.SetActive(true);
        cameraRig.SetActive(true);
        gamePlayGo.SetActive(true);
        levelGo.SetActive(true);
    }

    /// <summary>
    /// Point i sits at angle 2πi/count on a circle in the xz plane, facing the tangent (-sin, 0,
    /// cos); for 12 points of radius 150, w0 is at (150, 0, 0) facing +z and w3 at (0, 0, 150)
    /// facing -x.
    /// </summary>
    static Transform[] Ring(GameObject parent, int count, float radius)
    {
        Transform[] points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            float angle = 2 * Mathf.PI * i / count;
            points[i] = Child(parent, "w" + i).transform;
            points[i].position = new Vector3(radius * Mathf.Cos(angle), 0, radius * Mathf.Sin(angle));
            points[i].rotation = Quaternion.LookRotation(new Vector3(-Mathf.Sin(angle), 0, Mathf.Cos(angle)));
        }
        return points;
    }

    /// <summary>A car template: the kinematic controller stand-in, the AI driver and a Rigidbody.</summary>
    static GameObject Car(string name, bool player)
    {
        GameObject car = Child(Prefabs, name);
        car.AddComponent<Rigidbody>();
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        controller.FrontLeftWheelCollider = Child(car, "FrontLeft").AddComponent<RCC_WheelCollider>();
        controller.FrontLeftWheelCollider.transform.localPosition = new Vector3(-1, 0, 1.5f);
        controller.RearLeftWheelCollider = Child(car, "RearLeft").AddComponent<RCC_WheelCollider>();
        controller.carHead = Child(car, "Head").transform;
        controller.carHead.localPosition = new Vector3(0, 0, 2);
        controller.Flame1 = Child(car, "Flame1");
        controller.Flame2 = Child(car, "Flame2");
        controller.NOSSound = car.AddComponent<AudioSource>();
        car.AddComponent<RCC_AICarController>();
        if (player)
        {
            // Only player templates get PlayShare and the Player tag; BuildContext reads PlayShare
            // from these and would get null from an AI car.
            car.AddComponent<PlayShare>().bodys = new Renderer[0];
            car.tag = "Player";
        }
        return car;
    }

    /// <summary>
    /// Adds T to a new object under parent, made inactive so that nothing wakes before the
    /// references are set; shown picks whether the panel's UI object starts active.
    /// </summary>
    public static T Make<T>(GameObject parent, string name, bool shown, Action<T> setup = null) where T : Component
    {
        GameObject go = Child(parent, name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        // A panel type with no UI object field skips the shown flag.
        GameObject ui = Ui(component);
        if (ui)
        {
            ui.SetActive(shown);
        }
        // setup runs before Wire, so each field it sets counts as set and is kept.
        setup?.Invoke(component);
        Wire(component);
        // The component wakes here only if parent is already active in the hierarchy; under an
        // inactive canvas it waits for the canvas.
        go.SetActive(true);
        return component;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        // Unlike Make, nothing is deactivated, so on an active object Awake runs here, before Wire
        // sets anything.
        T component = go.AddComponent<T>();
        Wire(component);
        return component;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // With false the new object keeps a zero local position under parent, wherever parent sits
        // in the world.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T[] Many<T>(GameObject parent, string name, int count, bool onChildImage = false) where T : Component
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject go = Child(parent, name + i);
            if (onChildImage)
            {
                go = Child(go, "Image");
            }
            // A Transform cannot be added, so the child's existing one is returned.
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }).ToArray();
    }

    /// <summary>The panel's own UI object (UIGameObject or UiGameObject), made when unset.</summary>
    static GameObject Ui(Component component)
    {
        // UIGameObject is tried first; a field of either name but another type counts as no UI
        // object.
        FieldInfo field = component.GetType().GetField("UIGameObject") ?? component.GetType().GetField("UiGameObject");
        if (field == null || field.FieldType != typeof(GameObject))
        {
            return null;
        }
        // The UnityEngine.Object bool test treats a destroyed object as unset too.
        if (!(GameObject)field.GetValue(component))
        {
            field.SetValue(component, Child(component.gameObject, field.Name));
        }
        return (GameObject)field.GetValue(component);
    }

    /// <summary>
    /// Sets each unset public reference of the component to a blank object under its UI object:
    /// GameObjects, components (each MonoBehaviour made is wired in turn, up to three levels deep;
    /// a type with a static Instance, a scene singleton, is left unset), sprites; unset arrays
    /// become empty.
    /// </summary>
    public static void Wire(Component component, int depth = 0)
    {
        // Blanks go under the UI object when there is one, otherwise on the component's own
        // object.
        GameObject holder = Ui(component) ?? component.gameObject;
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(component);
            // A UnityEngine.Object counts as set while its bool test is true; any other value when
            // it is not null, so an array already given, even an empty one, is kept.
            if (value is UnityEngine.Object o ? (bool)o : value != null)
            {
                continue;
            }
            Type type = field.FieldType;
            if (type == typeof(GameObject))
            {
                field.SetValue(component, Child(holder, field.Name));
            }
            else if (type.IsArray)
            {
                field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            }
            else if (type == typeof(Sprite))
            {
                field.SetValue(component, new Sprite());
            }
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth < 3
                && type.GetField("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) == null)
            {
                GameObject go = Child(holder, field.Name);
                Component part = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                field.SetValue(component, part);
                // Only MonoBehaviours are wired further; a Camera or Rigidbody part is left with
                // its defaults.
                if (part is MonoBehaviour)
                {
                    Wire(part, depth + 1);
                }
            }
        }
    }
}
