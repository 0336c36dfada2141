// The scenes, prefabs and sounds that the Unity editor would hold, built in code and wired as the
// scripts expect. Sprites and sounds are blank placeholders that carry only a name.
using System.Linq;
using LanneRen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds each scene's objects in code and registers the prefabs under the Resources paths that
/// scripts load them from. Register has to run before any scene is loaded, as Program.Start does.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        // Prefabs are registered before any scene builder, so the paths that views load from
        // already exist when a scene first needs them.
        Prefabs();
        // Each scene name is paired with the method that builds it, and Program.Start loads
        // "Loading" first.
        SceneManager.AddScene("Loading", Loading);
        SceneManager.AddScene("Main Menu", MainMenu);
        SceneManager.AddScene("Change Scene", ChangeScene);
        SceneManager.AddScene("Main Game", MainGame);
        SceneManager.AddScene("Create Chronology", CreateChronology);
    }

    static void Prefabs()
    {
        // Backgrounds are bare GameObjects with no components, registered under "Backgrounds/"
        // plus the same name.
        foreach (string background in new[] { "Cloudy day", "Mall", "Cafe", "Taman", "Kamar" })
        {
            Resources.Register("Backgrounds/" + background, new GameObject(background));
        }
        // Index 0 builds the item 1 prefabs with labels named "men", and index 1 builds the item 2
        // prefabs with "women"; for i = 1 the text path ends in "Chat Text Item 2".
        string[] subjects = { "men", "women" };
        for (int i = 0; i < 2; i++)
        {
            // The chat line's Text is a child named after the subject, and chatTxt points at that
            // child, so Initialize writes into it.
            ChatTextItemView text = Add<ChatTextItemView>("Chat Text Item " + (i + 1));
            text.chatTxt = Label(subjects[i], text);
            Resources.Register("Chats/Chat Text Item " + (i + 1), text.gameObject);

            ChatOptionItemView option = Add<ChatOptionItemView>("Chat Option Item " + (i + 1));
            // ChatOptionItemView.Initialize indexes all five slots of text, image and option,
            // whatever the choice count, so each array needs five entries.
            Options(option, out option.text, out option.image, out option.option);
            Resources.Register("Chats/Chat Option Item " + (i + 1), option.gameObject);

            CreateOptionItemView create = Add<CreateOptionItemView>("Create Option Item " + (i + 1));
            Options(create, out create.text, out create.image, out create.option);
            // The create variant has the same five choices, plus an x button that starts inactive.
            create.xBtn = Btn("x", create, false);
            Resources.Register("Creates/Create Option Item " + (i + 1), create.gameObject);
        }
        ChatNaratorItemView narator = Add<ChatNaratorItemView>("Chat Narator Item");
        narator.chatTxt = Label("narator", narator);
        Resources.Register("Chats/Chat Narator Item", narator.gameObject);

        // The Sub Create prefab is a bare node holding only a SubCreatePresenter, with its id left
        // unset.
        Resources.Register("Creates/Sub Create", Node("Sub Create").AddComponent<SubCreatePresenter>().gameObject);

        Button replayItem = Add<Button>("Replay Item");
        // The Text sits on the button's own GameObject because ReplayMenuView.AddReplayItem reads
        // it with GetComponent on the instance itself, not on a child.
        replayItem.gameObject.AddComponent<Text>();
        Resources.Register("Replay Item", replayItem.gameObject);
    }

    /// <summary>
    /// Builds the loading scene: LoadChronologies with three loading views and an error view, each
    /// a root object wired into one of the loader's fields.
    /// </summary>
    static void Loading()
    {
        LoadChronologies load = Add<LoadChronologies>("LoadChronologies");
        load.loading1View = Add<Loading1View>("Loading 1");
        load.loading1View.lewatAjaBtn = Btn("lewat aja", load.loading1View);

        Loading2View loading2 = load.loading2View = Add<Loading2View>("Loading 2");
        loading2.loadingImg = Add<Image>("loading bar", loading2);
        loading2.loadingTxt = Label("loading", loading2);
        loading2.mainkanBtn = Btn("mainkan", loading2);
        // The mainkan label is a child of its button rather than of the view, so it goes inactive
        // along with the button.
        loading2.mainkanTxt = Label("mainkan", loading2.mainkanBtn);
        loading2.lewatAjaBtn = Btn("lewat aja", loading2);
        // Only this label starts with text; every other label starts empty, from Label's default.
        loading2.lewatAjaTxt = Label("lewat aja", loading2.lewatAjaBtn, "Lewat aja");

        load.loading3View = Add<Loading3View>("Loading 3");
        // Loading 3 gets no children, and the error view gets a lewat aja button and a coba lagi
        // button.
        load.errorLoadView = Add<ErrorLoadView>("Error Load");
        load.errorLoadView.lewatAjaBtn = Btn("lewat aja", load.errorLoadView);
        load.errorLoadView.cobaLagiBtn = Btn("coba lagi", load.errorLoadView);
    }

    /// <summary>
    /// Builds the menu scene: the shared managers, the menu with its ten buttons, the credit and
    /// confirm panels, and the shirt and replay menus.
    /// </summary>
    static void MainMenu()
    {
        // Managers runs in each of the three scenes that call it, so each of those scenes builds
        // its own copies.
        Managers();
        MainMenuPresenter menu = Add<MainMenuPresenter>("MainMenuPresenter");
        MainMenuView view = menu.mainMenuView = Add<MainMenuView>("Main Menu");
        view.creditBtn = Btn("credit", view);
        view.facebookBtn = Btn("facebook", view);
        view.rateBtn = Btn("rate", view);
        view.shirtBtn = Btn("shirt", view);
        view.lineBtn = Btn("line", view);
        view.selingkuhSimulatorBtn = Btn("selingkuh simulator", view);
        view.mainkanBtn = Btn("mainkan", view);
        view.keluarBtn = Btn("keluar", view);
        view.mainUlangBtn = Btn("main ulang", view);
        view.ceritaKronologiBtn = Btn("cerita kronologi", view);
        // Credit starts inactive until CreditView.Show turns it on. Its label is a child with the
        // fixed text "Credit", held by no field.
        menu.creditView = Add<CreditView>("Credit", null, false);
        Label("credit", menu.creditView, "Credit");
        menu.changeSceneView = Add<ChangeSceneView>("Change Scene View");
        // The menu's confirm prompt is tied to this scene's Change Scene View, so its yes plays
        // that transition.
        menu.seriusanView = Seriusan(menu.changeSceneView);

        ShirtMenuPresenter shirt = Add<ShirtMenuPresenter>("ShirtMenuPresenter");
        ShirtMenuView shirtView = shirt.shirtMenuView = Add<ShirtMenuView>("Shirt Menu", null, false);
        shirtView.balikBtn = Btn("balik", shirtView);
        shirtView.cabinetBtn = Btn("cabinet", shirtView);
        shirtView.hargaTxt = Label("harga", shirtView);
        shirt.menScrollSnap = Add<ScrollSnapRect>("men shirts", shirtView);
        shirt.womenScrollSnap = Add<ScrollSnapRect>("women shirts", shirtView);
        // The Animator sits on the presenter's own GameObject, not on the view, so it stays active
        // while the shirt menu is hidden.
        shirt.newShirtAnim = shirt.gameObject.AddComponent<Animator>();
        shirt.newShirtAnim.clips.Add(new AnimationClip { name = "New Shirt", length = 2, functionName = "GetNewShirt" });
        // The shirt button gets a plain listener to InitialPage, in addition to any handler the
        // menu presenter adds, so one tap runs both.
        view.shirtBtn.onClick.AddListener(shirt.InitialPage);

        ReplayMenuPresenter replay = Add<ReplayMenuPresenter>("ReplayMenuPresenter");
        ReplayMenuView replayView = replay.replayMenuView = Add<ReplayMenuView>("Replay Menu", null, false);
        replayView.balikBtn = Btn("balik", replayView);
        // The replay list is an empty child node: ReplayMenuView.Show clears it and AddReplayItem
        // fills it.
        replayView.itemListTransform = Node("replay items", replayView).transform;
    }

    /// <summary>
    /// Builds the transition scene: a manager with four blank men sprites, a word label and an
    /// image.
    /// </summary>
    static void ChangeScene()
    {
        ChangeSceneManager manager = Add<ChangeSceneManager>("ChangeSceneManager");
        manager.men = Blank("men", 4);
        manager.textTxt = Label("word", manager);
        manager.menImg = Add<Image>("men", manager);
    }

    /// <summary>
    /// Builds the game scene around ChatPresenter: background, expressions, chat, quote, delay and
    /// by texts, the bottom bar, and the game over, confirm, all played and hint panels.
    /// </summary>
    static void MainGame()
    {
        Managers();
        ChatPresenter chat = Add<ChatPresenter>("ChatPresenter");
        chat.backgroundView = Add<BackgroundView>("Background");
        ExpressionView expression = chat.expressionView = Add<ExpressionView>("Expression");
        expression.men = Add<Image>("men", expression);
        expression.menShirt = Add<Image>("men shirt", expression);
        expression.women = Add<Image>("women", expression);
        expression.womenShirt = Add<Image>("women shirt", expression);
        // There are eleven men's sprites, "men 0" to "men 10", and eight women's sprites, "women
        // 0" to "women 7".
        expression.expressionMenSprite = Blank("men", 11);
        expression.expressionWomenSprite = Blank("women", 8);

        chat.chatView = Chat();
        chat.quoteView = Add<QuoteView>("Quote", null, false);
        chat.quoteView.quoteTxt = Label("quote", chat.quoteView);
        chat.delayTextView = Add<DelayTextView>("Delay Text");
        chat.delayTextView.delayText = Label("delay", chat.delayTextView);
        // The delay label starts hidden, while its view stays active.
        chat.delayTextView.delayText.gameObject.SetActive(false);
        chat.byTextView = Add<ByTextView>("By Text");
        chat.byTextView.byTxt = Label("by", chat.byTextView);

        BottomUIView bottom = Add<BottomUIView>("Bottom UI");
        bottom.duitTxt = Label("duit", bottom);
        bottom.pekaTxt = Label("peka", bottom);
        bottom.nyawaTxt = Label("nyawa", bottom);

        // Game over starts active, unlike quote, all played and hint, which start hidden.
        GameOverView over = chat.gameOverView = Add<GameOverView>("Game Over");
        over.pekaTxt = Label("game over peka", over);
        over.pekaTertinggiTxt = Label("peka tertinggi", over);
        over.cloudTxt = Label("cloud", over);
        over.menImg = Add<Image>("men", over);
        over.men = Blank("men", 4);
        over.udahanBtn = Btn("udahan", over);
        over.lanjutBtn = Btn("lanjut", over);
        over.nontonBtn = Btn("nonton", over);
        over.ulanginBtn = Btn("ulangin", over);
        over.hintBtn = Btn("hint", over);

        chat.changeSceneView = Add<ChangeSceneView>("Change Scene View");
        // As in the main menu, this scene's confirm prompt plays its own Change Scene View.
        chat.seriusanView = Seriusan(chat.changeSceneView);
        chat.allPlayedView = Add<AllPlayedView>("All Played", null, false);
        chat.allPlayedView.udahanBtn = Btn("udahan", chat.allPlayedView);
        chat.allPlayedView.bolehBtn = Btn("boleh", chat.allPlayedView);
        chat.hintView = Add<HintView>("Hint", null, false);
        chat.hintView.hintText = Label("hint", chat.hintView);
    }

    /// <summary>
    /// Builds the story editor: CreatePresenter with a root Sub Create under it, a chat, and a
    /// transition view.
    /// </summary>
    static void CreateChronology()
    {
        Managers();
        CreatePresenter create = Add<CreatePresenter>("CreatePresenter");
        // The root branch is a child of CreatePresenter's object, which has no SubCreatePresenter,
        // so the branch's parent property gives null.
        create.currentSubCreate = Add<SubCreatePresenter>("Sub Create", create);
        Chat();
        Add<ChangeSceneView>("Change Scene View");
    }

    /// <summary>
    /// Persistence, Root, BounceManager and AudioManager with its sounds.
    /// </summary>
    static void Managers()
    {
        Add<Persistence>("Persistence");
        Add<Root>("Root");
        Add<BounceManager>("BounceManager");
        AudioManager audio = Add<AudioManager>("AudioManager");
        // The AudioSource goes on the manager's own GameObject, and PlaySfx plays every sound
        // through it.
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        // PlaySfx finds a sound by name, so these four names are the only ones it can play, each
        // with a blank clip of the same name.
        audio.sfx = new[] { "Bubble", "Swish", "Win", "Lose" }.Select(sound => new Sfx { name = sound, clip = new AudioClip { name = sound } }).ToArray();
    }

    /// <summary>
    /// The chat: a button over the item list, whose first child stays when it is cleared.
    /// </summary>
    static ChatView Chat()
    {
        ChatView chatView = Add<ChatView>("chat");
        // The Button on the chat's own GameObject lets the console player click the whole chat by
        // its name, "chat".
        chatView.gameObject.AddComponent<Button>();
        chatView.itemListTransform = Node("chat items", chatView).transform;
        Node("top space", chatView.itemListTransform);
        return chatView;
    }

    /// <summary>
    /// Builds the hidden confirm prompt with its yes and no buttons, and hands it the transition
    /// view that its yes plays on a scene change.
    /// </summary>
    static SeriusanView Seriusan(ChangeSceneView changeSceneView)
    {
        SeriusanView seriusan = Add<SeriusanView>("Seriusan", null, false);
        // The question label has no field, and its fixed text never changes.
        Label("seriusan", seriusan, "Seriusan?");
        seriusan.iyaBtn = Btn("iya", seriusan);
        seriusan.enggakBtn = Btn("enggak", seriusan);
        seriusan.changeSceneView = changeSceneView;
        return seriusan;
    }

    /// <summary>
    /// Five choices: a text with its button, and an image.
    /// </summary>
    static void Options(Component item, out GameObject[] text, out GameObject[] image, out Button[] option)
    {
        option = Enumerable.Range(0, 5).Select(i => Btn("option " + i, item)).ToArray();
        // Each option's Text goes on its button's own GameObject, so text[i] and option[i] are the
        // same object and hiding text[i] hides the button too.
        text = option.Select(button => button.gameObject.AddComponent<Text>().gameObject).ToArray();
        // The images are separate nodes, named "option image 0" to "option image 4".
        image = Enumerable.Range(0, 5).Select(i => Add<Image>("option image " + i, item).gameObject).ToArray();
    }

    /// <summary>
    /// Makes a named GameObject, parents it only when a parent is given, and then sets it active or
    /// inactive.
    /// </summary>
    static GameObject Node(string name, Component parent = null, bool active = true)
    {
        GameObject node = new GameObject(name);
        if (parent != null)
        {
            node.transform.SetParent(parent.transform);
        }
        node.SetActive(active);
        return node;
    }

    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component, new()
    {
        // Each call makes a fresh GameObject, so two scripts share an object only when one is
        // added afterwards with AddComponent.
        return Node(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Component parent, string text = "")
    {
        // Labels are always active, and their text defaults to empty.
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(string name, Component parent, bool active = true)
    {
        // Buttons may start inactive, as the x button of the create option does, and Program.Click
        // finds only active ones.
        return Add<Button>(name, parent, active);
    }

    static Sprite[] Blank(string name, int count)
    {
        // Names run from 0, so Blank("men", 4) gives "men 0" to "men 3".
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();
    }
}
