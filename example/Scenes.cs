/*
 * Builds the two scenes in code and wires the objects their scripts reach through public fields.
 * Menu puts a GameController at the root with six menu panels, their sub-panels, and prefabs for
 * pop-ups and results. It adds the leaderboard, the level selection, the gun and in-app stores,
 * then one root object per service script. Gameplay places a camera with a gun, a gameplay
 * controller with pause and loading prefabs, and a deer whose parts take hits. Most objects come
 * from Make, which always adds a RectTransform. Wire runs after the hand-set fields, so it fills
 * only UI fields that are still null.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the "Menu" and "Gameplay" scenes as the editor would have saved them: the scripts on their
/// objects, the prefabs, the data set in the Inspector, and a child for each UI field left unset.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        GameObject root = Make("GameController", null);
        GameController gc = root.AddComponent<GameController>();
        gc.popup = PopUpPrefab();
        gc.GameUp = ResultPrefab("GameUp");
        gc.GameOver = ResultPrefab("GameOver");
        // Both result prefabs carry a GameUp script; only GameOver adds a GameOver script on top.
        gc.GameOver.AddComponent<GameOver>();
        // The later code reads Menues by position: 0 to 5 are MainMenu, LevelSelection, Tasks,
        // GunStore, GameStore and Settings. Reordering these names moves the sub-panels and
        // scripts to other menus.
        gc.Menues = new[] { "MainMenu", "LevelSelection", "Tasks", "GunStore", "GameStore", "Settings" }
            .Select(n => Panel(n, root.transform, n == "MainMenu" ? "Hunt" : n)).ToArray();
        Transform mainMenu = gc.Menues[0].transform, levels = gc.Menues[1].transform;
        gc.Tasks = new[] { "DailyTasks", "Achievements" }.Select(n => Panel(n, gc.Menues[2].transform, n)).ToArray();
        gc.Store = new[] { "FreeCash", "SpecialOffers" }.Select(n => Panel(n, gc.Menues[4].transform, n)).ToArray();
        gc.PopUps = new[] { "RateUs", "Credits" }.Select(n => Panel(n, root.transform, n)).ToArray();
        // Store and pop-up panels start at alpha 0, so PrintScreen skips them and their children
        // until a script raises the alpha.
        foreach (GameObject hidden in gc.Store.Concat(gc.PopUps))
            hidden.GetComponent<CanvasGroup>().alpha = 0;
        // Wired only after every hand-set field, since Wire adds children just for UI fields that
        // are still null.
        Wire(gc);

        LeaderBoardManager board = Make("LeaderBoardManager", mainMenu).AddComponent<LeaderBoardManager>();
        board.defaultTexture = new Texture2D { name = "default_avatar", width = 64, height = 64 };
        Wire(board);

        // The LevelSelection script sits on the LevelSelection panel itself, beside an
        // AudioSource.
        LevelSelection selection = levels.gameObject.AddComponent<LevelSelection>();
        levels.gameObject.AddComponent<AudioSource>();
        selection.clicksound = Clip("click");
        selection.springImage = Sprite("spring");
        selection.snowImage = Sprite("snow");
        selection.autumnImage = Sprite("autumn");
        Wire(selection);
        Wire(Make("UIManager", levels).AddComponent<UIManager>());

        GunStoreScene(gc.Menues[3]);
        InappStoreScene(gc.Menues[4].transform);

        // Each service gets its own root object, named after its type and holding one script of
        // that type.
        foreach (Type service in new[] { typeof(GameDataReader), typeof(IAPs), typeof(PlayModes), typeof(NotificationManager), typeof(AllAds), typeof(GoogleAnalyticsV4) })
            Make(service.Name, null, service);
    }

    static void GunStoreScene(GameObject menu)
    {
        GunStore store = menu.AddComponent<GunStore>();
        menu.AddComponent<AudioSource>();
        store.clicksound = Clip("click");
        store.rifleContent = Make("Rifles", menu.transform);
        store.shotgunContent = Make("AssaultGuns", menu.transform);
        // After the name come bullets, reload speed, clip size, damage, price currency and price;
        // for example, the M 107 costs 1000 cash.
        store.MyRifles = new[]
        {
            Gun(new GunStore.Rifles(), "M 107", 5, 0.6f, 10, 0.9f, "cash", 1000, store.rifleContent),
            Gun(new GunStore.Rifles(), "M4A1", 30, 0.3f, 30, 0.5f, "gold", 50, store.rifleContent),
            Gun(new GunStore.Rifles(), "MK 11", 10, 0.5f, 20, 0.8f, "cash", 5000, store.rifleContent),
        };
        store.MyShotgun = new[]
        {
            Gun(new GunStore.Shotguns(), "AK 47", 30, 0.4f, 30, 0.6f, "cash", 800, store.shotgunContent),
            Gun(new GunStore.Shotguns(), "HK MP5", 30, 0.2f, 30, 0.4f, "gold", 80, store.shotgunContent),
            Gun(new GunStore.Shotguns(), "M 16", 20, 0.3f, 20, 0.7f, "gold", 500, store.shotgunContent),
        };
        store.cashIcon = Sprite("cash");
        store.goldIcon = Sprite("gold");
        store.buySprite = Sprite("buy");
        store.equipSprite = Sprite("equip");
        store.equippedSprite = Sprite("equipped");
        Wire(store);
    }

    static T Gun<T>(T gun, string name, int bullets, float reload, int clip, float damage, string priceType, int price, GameObject content) where T : GunStore.Guns
    {
        gun.name = name;
        gun.bullets = bullets;
        gun.reload_speed = reload;
        gun.clip_size = clip;
        gun.damage = damage;
        gun.priceType = priceType;
        gun.price = price;
        // The models field is looked up by name on the concrete type. Each gun class therefore
        // needs a public field models that can hold the GameObject made here under the store's
        // content object.
        typeof(T).GetField("models").SetValue(gun, Make(name, content.transform));
        return gun;
    }

    static void InappStoreScene(Transform menu)
    {
        InappStore store = Make("InappStore", menu, typeof(InappStore), typeof(AudioSource)).GetComponent<InappStore>();
        store.clicksound = Clip("click");
        // The order of packs matters, because CashUI, GoldUI, OfferUI and FeaturedUI read indexes
        // 0 to 3.
        store.packs = new[] { "CashPacks", "GoldPacks", "OfferPacks", "FeaturedPacks" }.Select(n => Make(n, store.transform)).ToArray();
        store.CashUI = Rows(store.packs[0], 3, (value, price) => new InappStore.cash_UI { UI_value = value, UI_price = price });
        store.GoldUI = Rows(store.packs[1], 3, (value, price) => new InappStore.gold_UI { UI_value = value, UI_price = price });
        store.OfferUI = Rows(store.packs[2], 3, (value, price) => new InappStore.offer_UI { UI_value = value, UI_price = price });
        store.FeaturedUI = Rows(store.packs[3], 1, (value, price) => new InappStore.featured_UI { UI_value = value, UI_price = price });
    }

    /// <summary>
    /// Makes children Pack1 to PackN under the tab, each with empty value and price labels that go
    /// to the row builder; a count of 3 gives three rows.
    /// </summary>
    static T[] Rows<T>(GameObject tab, int count, Func<Text, Text, T> row)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            Transform pack = Make("Pack" + i, tab.transform).transform;
            return row(Label("value", pack), Label("price", pack));
        }).ToArray();
    }

    static GameObject PopUpPrefab()
    {
        GameObject popup = Engine.Prefab("PopUp", typeof(RectTransform));
        // Wire gives PopUp its title, message and buttonText Text children.
        Wire(popup.AddComponent<PopUp>());
        return popup;
    }

    static GameObject ResultPrefab(string name)
    {
        GameObject result = Engine.Prefab(name, typeof(RectTransform));
        GameUp gameUp = result.AddComponent<GameUp>();
        // CollectButton is set before Wire, so Wire does not make a second one; Make gives it its
        // Image and Button.
        gameUp.CollectButtton = Make("CollectButton", result.transform, typeof(Image), typeof(Button));
        Wire(gameUp);
        return result;
    }

    /// <summary>
    /// The camera sits at eye height with the gun as its child. Shoot finds them through
    /// MouseLooking and AS_Bullet, and the bullet carries 20 damage.
    /// </summary>
    public static void Gameplay()
    {
        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 1.6f, 0);
        camera.AddComponent<MouseLooking>();
        GameObject gun = new GameObject("Gun");
        gun.transform.SetParent(camera.transform);
        AS_Bullet bullet = gun.AddComponent<AS_Bullet>();
        bullet.Damage = 20;
        bullet.HitForce = 50;

        GamePlayController controller = Make("GamePlayController", null).AddComponent<GamePlayController>();
        controller.pauseMenu = Engine.Prefab("PauseMenu", typeof(RectTransform));
        PauseMenu pause = controller.pauseMenu.AddComponent<PauseMenu>();
        controller.pauseMenu.AddComponent<AudioSource>();
        pause.click = Clip("click");
        Label("title", controller.pauseMenu.transform, "PAUSED");
        Wire(pause);
        controller.loading = Engine.Prefab("Loading", typeof(RectTransform));
        Wire(controller.loading.AddComponent<Loading>());

        GameObject ragdoll = Engine.Prefab("DeerRagdoll");
        ragdoll.AddComponent<AS_RagdollReplace>();
        GameObject deer = new GameObject("Deer");
        deer.transform.position = new Vector3(0, 0, 30);
        // The deer's DamageManager gets the ragdoll prefab as its dead body model.
        deer.AddComponent<DamageManager>().DeadbodyModel = ragdoll;
        // Head, Body and Antlers become children of the deer, tagged with its name. The tree stays
        // a root, untagged, with a Hit_Normal like the antlers.
        Part("Head", deer, typeof(Hit_Head), new Vector3(0, 1.5f, 31));
        Part("Body", deer, typeof(Hit_Body), new Vector3(0, 1, 30));
        Part("Antlers", deer, typeof(Hit_Normal), new Vector3(0, 2, 31));
        Part("Tree", null, typeof(Hit_Normal), new Vector3(5, 0, 25));

        Make("AllAds", null, typeof(AllAds));
        Make("GoogleAnalyticsV4", null, typeof(GoogleAnalyticsV4));
    }

    static void Part(string name, GameObject animal, Type hitter, Vector3 position)
    {
        GameObject part = new GameObject(name, hitter) { tag = animal == null ? "Untagged" : animal.name };
        part.transform.position = position;
        if (animal != null)
            part.transform.SetParent(animal.transform);
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // A RectTransform always comes first, then the requested components; a null parent leaves
        // the object at the root.
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Panel(string name, Transform parent, string title)
    {
        // The CanvasGroup lets a panel be hidden through its alpha, which PrintScreen checks.
        GameObject panel = Make(name, parent, typeof(CanvasGroup));
        Label("title", panel.transform, title);
        return panel;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static Sprite Sprite(string name) { return new Sprite { name = name }; }

    /// <summary>Gives each public Text, Image, Button and Slider field left unset a child named after it.</summary>
    static void Wire(MonoBehaviour script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fills only fields whose declared type is exactly one of these four and whose value
            // is null; other public fields are left alone.
            if (f.GetValue(script) != null || !new[] { typeof(Text), typeof(Image), typeof(Button), typeof(Slider) }.Contains(f.FieldType))
                continue;
            GameObject child = Make(f.Name, script.transform);
            // A Button child gets an Image first, since PrintScreen reads the button's image for
            // its sprite and color.
            if (f.FieldType == typeof(Button))
                child.AddComponent<Image>();
            // The new component is stored in the field, so a second Wire on the same script adds
            // nothing.
            f.SetValue(script, child.AddComponent(f.FieldType));
        }
    }
}
