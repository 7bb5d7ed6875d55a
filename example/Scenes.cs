/*
 * Builds each scene in code by creating GameObjects, adding components and filling their fields;
 * Register hands the three builders to EngineLoop. Every builder calls BuildSounds. The match
 * builder then creates an inactive holder that the Prefab helper parents every template into, so
 * templates can only be made after that holder exists. Config objects are built before the objects
 * that read them; for example, the ship config is built before the player prefab that reuses its
 * bullet. Marks, which Graphic also fills, is the sprite-name table TextScreen uses to draw the
 * board.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dir = ShipConfig.Direction;

/// <summary>
/// Builds the three scenes in code, as the engine would load them from scene files: 0 lobby,
/// 1 match, 2 game over. Sprites are blank placeholders named for what they show.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used as the map width and height, as the right and top camera bounds, and by TextScreen as
    /// the board size; 25 gives cells 0 to 24 on each axis.
    /// </summary>
    public const int GridSize = 25;
    public const int HandSize = 5;
    public const int StartPlayerCount = 2; // used when the match is loaded without the lobby
    public const float AsteroidChance = 0.02f;

    /// <summary>Board marks by sprite name: two characters for what fills a cell, one for an overlay.</summary>
    public static readonly Dictionary<string, string> Marks = new Dictionary<string, string>
    {
        { "grid cell", " ." }, { "asteroid", " A" },
        { "move prediction", ">" }, { "attack prediction", "x" }, { "shield prediction", "+" },
        { "draw prediction", "d" }, { "selected ship", "*" },
    };

    /// <summary>
    /// Set by BuildMatch. Prefab parents into it, so it must be non-null before any template is
    /// made. Being static, it keeps the holder from the most recent match build.
    /// </summary>
    static GameObject prefabs; // this scene's inactive prefab holder

    /// <summary>
    /// The builders are passed in scene-index order, so their positions here give the numbers 0, 1
    /// and 2 named in the class summary.
    /// </summary>
    public static void Register()
    {
        EngineLoop.RegisterScenes(BuildLobby, BuildMatch, BuildGameOver);
    }

    // ---------- scene 0: lobby ----------

    public static void BuildLobby()
    {
        new GameObject("player info").AddComponent<PlayerInfo>();
        BuildSounds();
        Transform canvas = Ui("canvas", null).transform;
        Label(canvas, "title", "Confirm: join, CycleCard: faction, Confirm: ready, Cancel: back");

        FrontEndFlow flow = new GameObject("front end flow").AddComponent<FrontEndFlow>();
        flow.raceBypass = true; // one race: confirming the faction readies the player
        flow.numberOfRaces = 1;
        // Runs flow.numberOfPlayers times, a value left at FrontEndFlow's own setting. Each pass
        // adds one entry to each of the four lists, so the same index in every list refers to the
        // same player panel.
        for (int i = 0; i < flow.numberOfPlayers; i++)
        {
            GameObject panel = Ui("player panel", canvas);
            Img(panel, "player panel");
            Label(panel.transform, "player", "Player " + (i + 1));
            flow.factionTexts.Add(Label(panel.transform, "faction", "1"));
            flow.raceTexts.Add(Label(panel.transform, "race", "1"));
            GameObject ready = Ui("ready", panel.transform);
            Img(ready, "ready");
            ready.SetActive(false);
            panel.SetActive(false);
            flow.playerPanels.Add(panel);
            flow.readyObjects.Add(ready);
        }
        flow.countdownText = Label(canvas, "countdown", "5");
    }

    // ---------- scene 2: game over ----------

    public static void BuildGameOver()
    {
        BuildSounds();
        Transform canvas = Ui("canvas", null).transform;
        GameObject title = Ui("game over", canvas);
        Img(title, "game over");
        Text winner = Label(title.transform, "winning faction", "");
        Label(title.transform, "hint", "Confirm: back to the lobby");
        GameObject ship = Ui("start over ship", canvas);
        Img(ship, "start over ship");
        // Img makes the image opaque white, so the black tint has to come after it. TextScreen
        // prints this fade until its alpha drops to 0.01 or less.
        Image fade = Img(Ui("fade", canvas), "fade");
        fade.color = Color.black;

        // GameOver receives the winner label, the ship's RectTransform and the fade image. The
        // winner label starts empty, and TextScreen leaves empty texts out.
        GameOver over = new GameObject("game over").AddComponent<GameOver>();
        over.factionNumberText = winner;
        over.startOverImage = (RectTransform)ship.transform;
        over.fadeImage = fade;
    }

    // ---------- scene 1: match ----------

    public static void BuildMatch()
    {
        BuildSounds();
        // The holder must exist before the first template below, since Prefab parents every
        // template to it. Being inactive, it keeps those templates inactive in the hierarchy.
        prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);

        ShipConfig ships = new GameObject("ship config").AddComponent<ShipConfig>();
        BuildShipConfig(ships);

        MapConfig map = new GameObject("map config").AddComponent<MapConfig>();
        map.gridWidth = GridSize;
        map.gridHeight = GridSize;
        // A 1 by 1 cell size is what lets TextScreen map world positions to cells by plain
        // rounding.
        map.gridDimension = new Vector2(1, 1);
        map.gridEntryPrefab = CellPrefab();
        map.asteroidChance = AsteroidChance;
        map.asteroidData = Asteroid();

        CardConfig cards = new GameObject("card config").AddComponent<CardConfig>();
        BuildCards(cards);

        FactionConfig factions = new GameObject("faction config").AddComponent<FactionConfig>();
        factions.factionColors = new[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f),
            new Color(0.2f, 0.8f, 0.3f), new Color(0.9f, 0.8f, 0.2f), new Color(0.5f, 0.5f, 0.5f) };

        // Before GameStateManager: its Start trims the lobby's lists before CreatePlayers reads them.
        PlayerConfig players = new GameObject("player config").AddComponent<PlayerConfig>();
        // PlayerPrefab reads the bullet template from the ship config, so BuildShipConfig must
        // already have run.
        players.playerPrefab = PlayerPrefab(ships);
        players.playerCount = StartPlayerCount;

        GameObject cam = new GameObject("camera");
        // 12,12 is the middle of cells 0 to 24; z -10 places the camera in front of the board
        // plane at z 0.
        cam.transform.position = new Vector3(12, 12, -10);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographicSize = 8;
        camera.aspect = 16f / 9f;
        CameraConfig view = new GameObject("camera config").AddComponent<CameraConfig>();
        view.CameraTarget = cam;
        view.GameCamera = camera;
        view.CameraSpeed = 10;
        view.CameraSpeed_Zoom = 0.1f; // a zoom step of 1 changes the size by 10 %
        // The bounds reach one unit past the board on each side: -1 on the left and bottom, 25 on
        // the right and top, around cells 0 to 24.
        view.CameraBounds_Left = -1;
        view.CameraBounds_Bottom = -1;
        view.CameraBounds_Right = GridSize;
        view.CameraBounds_Top = GridSize;
        view.CameraBounds_SizeMin = 3;
        view.CameraBounds_SizeMax = 15; // the start zoom sets 45 directly and only zooms in from there

        new GameObject("ui config").AddComponent<UIConfig>().handPanelPrefab = HandPanelPrefab();

        Transform canvas = Ui("canvas", null).transform;
        Transform panels = Ui("hand panels", canvas).transform;
        GameObject banner = Ui("round banner", canvas);
        Img(banner, "round banner");
        Label(banner.transform, "banner", "New round");
        // UIManager gets this group as roundStarted. TextScreen drops every text and image under a
        // group whose alpha is 0.01 or less, so the banner disappears from the printed screen once
        // faded out.
        CanvasGroup bannerGroup = banner.AddComponent<CanvasGroup>();
        GameObject controls = Ui("controls", canvas);
        GameObject keys = Ui("keyboard controls", controls.transform);
        Img(keys, "keyboard controls");
        Label(keys.transform, "keys", "Enter confirm, Esc cancel, R reserve, Tab controls");
        GameObject pad = Ui("pad controls", controls.transform);
        Img(pad, "pad controls");
        Label(pad.transform, "buttons", "A confirm, B cancel, Y reserve, stick cards, shoulders ships");
        // Only the keyboard panel starts active; UIControlButton is given both panels.
        pad.SetActive(false);
        Image fade = Img(Ui("fade", canvas), "fade");
        // Alpha 0 keeps the fade out of TextScreen's output, which skips images at alpha 0.01 or
        // below.
        fade.color = new Color(0, 0, 0, 0);

        UIManager ui = new GameObject("ui manager").AddComponent<UIManager>();
        ui.handPanelParent = panels;
        ui.roundStarted = bannerGroup;
        // The keyframes hold 1 from 0 to 1.5 and fall to 0 by 2.
        ui.roundDisplay = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1.5f, 1), new Keyframe(2, 0));
        UIControlButton button = controls.AddComponent<UIControlButton>();
        button.keyboardPanel = keys;
        button.xboxPanel = pad;

        new GameObject("map").AddComponent<MapManager>();
        new GameObject("player manager").AddComponent<PlayerManager>().fadeImage = fade;
        new GameObject("ship manager").AddComponent<ShipManager>();
        new GameObject("camera manager").AddComponent<CameraManager>();
        new GameObject("game state").AddComponent<GameStateManager>();
    }

    static void BuildShipConfig(ShipConfig config)
    {
        // The one bullet template made here is also used by PlayerPrefab for four ship types.
        config.bulletPrefab = Bullet("bullet", false);
        config.shipShellPrefab = ShellPrefab();
        config.shieldBuffPrefab = Effect("shield buff effect");
        config.drawEffectPrefab = Effect("draw effect");
        config.shieldRegenPRefab = Effect("shield regen effect");
        config.shipDestroyedPrefab = Effect("destroyed effect");
        config.shieldDownPrefab = Effect("shield down effect");
        config.healedPrefab = Effect("healed effect");
        GameObject transmit = Prefab("transmit");
        Spr(transmit, "transmit");
        transmit.AddComponent<TweenToTarget>().duration = 0.4f;
        config.transmitPrefab = transmit;
        // Spawn size rises from 0 to 1.2 at 0.7 of the way, then settles at 1. Death size swells
        // to 1.3 at 0.3 before shrinking to 0.
        config.spawnSize = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.2f), new Keyframe(1, 1));
        config.spawnDuration = 0.5f;
        config.deathSize = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, 1.3f), new Keyframe(1, 0));
        config.deathDuration = 0.6f;
        config.shieldsPerRound = 1;
    }

    static void BuildCards(CardConfig config)
    {
        config.maxHandSize = HandSize;
        config.moveSprites = DirSprites("move");
        config.attackSprites = DirSprites("attack");
        config.shieldSprite = new Sprite("shield");
        config.cardDrawSprite = new Sprite("draw");
        // Cards are appended to the config's own deckToUse list rather than to a new list.
        List<CardData> deck = config.deckToUse;
        // The numInDeck values total 20 over ten cards. No card has more than three orders, and no
        // order has more than three steps or directions, which fits the three order slots of three
        // icons each built by HandEntryPrefab.
        deck.Add(Card("Full Ahead", 3, Move(Dir.Forward, Dir.Forward, Dir.Forward)));
        deck.Add(Card("Come Left", 2, Move(Dir.Forward, Dir.Left)));
        deck.Add(Card("Come Right", 2, Move(Dir.Forward, Dir.Right)));
        deck.Add(Card("Open Fire", 3, Attack(Dir.Forward)));
        deck.Add(Card("Broadside", 2, Attack(Dir.Left, Dir.Right)));
        deck.Add(Card("Strafing Run", 2, Move(Dir.Forward), Attack(Dir.Forward)));
        deck.Add(Card("Double Shot", 2, Attack(Dir.Forward), Attack(Dir.Forward)));
        deck.Add(Card("Raise Shields", 2, Shield(2)));
        deck.Add(Card("Resupply", 1, Draw(1), Shield(1)));
        deck.Add(Card("Full Orders", 1, Move(Dir.Forward), Attack(Dir.Forward, Dir.Back), Shield(1)));
    }

    // ---------- match prefabs ----------

    static GameObject CellPrefab()
    {
        GameObject cell = Prefab("grid entry");
        GridEntry entry = cell.AddComponent<GridEntry>();
        Spr(Child("cell", cell), "grid cell"); // first child: GridEntry.Awake takes the first SpriteRenderer
        // Each marker is an inactive child whose sprite name maps in Marks to a one-character
        // overlay.
        entry.movePrediction = Marker(cell, "move prediction");
        entry.attackPrediction = Marker(cell, "attack prediction");
        entry.shieldPrediction = Marker(cell, "shield prediction");
        entry.drawPrediction = Marker(cell, "draw prediction");
        entry.defaultColor = new Color(0.15f, 0.15f, 0.25f);
        return cell;
    }

    /// <summary>
    /// The child is named after its sprite. A name with no Marks entry, such as "disconnected", is
    /// listed by TextScreen as a cell detail without any board mark.
    /// </summary>
    static GameObject Marker(GameObject parent, string sprite)
    {
        GameObject marker = Child(sprite, parent);
        Spr(marker, sprite);
        marker.SetActive(false);
        return marker;
    }

    static GameObject ShellPrefab()
    {
        GameObject shell = Prefab("ship");
        Ship ship = shell.AddComponent<Ship>();
        GameObject numbers = Child("numbers", shell);
        // The curve runs from 0.8 at 3 to 1.4 at 15, the same range as the camera's minimum and
        // maximum orthographic size.
        numbers.AddComponent<ScaleOnScreenSize>().scaleCurve =
            new AnimationCurve(new Keyframe(3, 0.8f), new Keyframe(15, 1.4f));
        // Offsets of 0.3 put health bottom left, shield bottom right, attack top right and the
        // bandwidth icons top left. They still round to the ship's own cell in TextScreen; for a
        // ship at 5,7, health sits at 4.7,6.7, which rounds to 5,7.
        ship.healthText = Number(numbers, "health", -0.3f, -0.3f);
        ship.shieldText = Number(numbers, "shield", 0.3f, -0.3f);
        ship.attackText = Number(numbers, "attack", 0.3f, 0.3f);
        GameObject icons = Child("bandwidth", numbers, -0.3f, 0.3f);
        // Three identical icons, which TextScreen's Collapse counts as repeats when they come one
        // after another.
        for (int i = 0; i < 3; i++) Spr(Child("bandwidth icon", icons), "bandwidth");
        ship.bandwidthIcons = icons.transform;
        ship.disconnectSprite = Marker(shell, "disconnected");
        return shell;
    }

    static TextMesh Number(GameObject parent, string name, float x, float y)
    {
        GameObject go = Child(name, parent, x, y);
        TextMesh text = go.AddComponent<TextMesh>();
        go.AddComponent<MeshRenderer>();
        GameObject shadow = Child("shadow", go, 0.03f, -0.03f); // drawn under the number, same text
        // TextScreen skips any TextMesh on an object named "shadow", so each number is printed
        // once.
        shadow.AddComponent<TextMesh>().color = Color.black;
        shadow.AddComponent<MeshRenderer>();
        shadow.AddComponent<Update3DTextOnChange>();
        return text;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Prefab(name);
        Spr(effect, name);
        effect.AddComponent<DestroyAfterDelay>().deathDelay = 0.6f;
        effect.AddComponent<FMODUnity.StudioEventEmitter>();
        effect.AddComponent<PlayFmodOnEnable>();
        return effect;
    }

    static GameObject Bullet(string name, bool returns)
    {
        GameObject bullet = Prefab(name);
        Spr(bullet, name);
        BulletEffect effect = bullet.AddComponent<BulletEffect>();
        effect.duration = 0.25f;
        effect.impactAmount = 0.2f;
        effect.offsetFromTarget = 0.1f;
        // returnToSender is true only for the tender's repair beam; every other Bullet call passes
        // false.
        effect.returnToSender = returns;
        bullet.AddComponent<FMODUnity.StudioEventEmitter>();
        bullet.AddComponent<PlayFmodOnEnable>();
        return bullet;
    }

    static GameObject Laser()
    {
        GameObject laser = Prefab("laser");
        LaserEffect effect = laser.AddComponent<LaserEffect>();
        effect.duration = 0.3f;
        effect.impactAmount = 1;
        effect.offsetFromTarget = 0.05f;
        effect.centerLaserWidth = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(1, 0));
        effect.outerLaserWidth = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(1, 0));
        effect.centerLaser = Child("center beam", laser).AddComponent<LineRenderer>();
        effect.outsideLaser = Child("outer beam", laser).AddComponent<LineRenderer>();
        // The outer beam is three times as wide as the center one, 0.3 against 0.1. The center
        // width curve peaks at 0.2 of the way and the outer one at 0.3.
        effect.centerLaser.startWidth = effect.centerLaser.endWidth = 0.1f;
        effect.outsideLaser.startWidth = effect.outsideLaser.endWidth = 0.3f;
        laser.AddComponent<FMODUnity.StudioEventEmitter>();
        laser.AddComponent<PlayFmodOnEnable>();
        return laser;
    }

    static ShipData Asteroid()
    {
        // Health 3, with zero shield, damage, bandwidth and restore cost. The sprite name
        // "asteroid" has the two-character mark " A", so TextScreen draws it as a cell body.
        ShipData data = ShipType("asteroid", 3, 0, 0, 0, 0, "Asteroid: blocks moves and shots");
        data.isTerrain = true;
        GameObject graphic = Prefab("asteroid graphic");
        ShipGraphics graphics = graphic.AddComponent<ShipGraphics>(); // no faction sprites: keeps its own
        GameObject rock = Child("rock", graphic);
        graphics.ShipRenderer = Spr(rock, "asteroid");
        rock.AddComponent<Rotate>().rotateSpeed = 30;
        rock.AddComponent<Shake>();
        data.shipGraphic = graphic;
        return data;
    }

    static GameObject PlayerPrefab(ShipConfig config)
    {
        // One bullet template is shared by the mothership, frigate, gunship and scout. The lancer
        // gets its own laser, and the tender gets a returning repair beam.
        GameObject bullet = config.bulletPrefab;
        ShipData mother = ShipType("mothership", 5, 1, 0, 0, 0, "Mothership: relays your orders; lose it and you lose");
        mother.isMothership = true;
        mother.shipGraphic = Graphic("mothership", 'M', bullet, false);
        ShipData frigate = ShipType("frigate", 4, 2, 3, 3, 4, "Frigate: turret gun, range 3");
        frigate.shipGraphic = Graphic("frigate", 'F', bullet, true);
        ShipData gunship = ShipType("gunship", 3, 1, 2, 2, 3, "Gunship: fires every volley twice");
        gunship.doubleTap = true;
        gunship.shipGraphic = Graphic("gunship", 'G', bullet, false);
        ShipData lancer = ShipType("lancer", 3, 0, 5, 3, 4, "Lancer: unshielded, forward laser, full damage up to range 5");
        lancer.onlyShootForward = true;
        lancer.noDamageDegrade = true;
        lancer.shipGraphic = Graphic("lancer", 'L', Laser(), false);
        ShipData scout = ShipType("scout", 2, 0, 2, 2, 2, "Scout: a free step forward with every order");
        scout.scoutMove = true;
        scout.shipGraphic = Graphic("scout", 'S', bullet, false);
        ShipData tender = ShipType("tender", 3, 1, -2, 2, 3, "Tender: its beam repairs 2 health");
        tender.shipGraphic = Graphic("tender", 'T', Bullet("repair beam", true), false);

        GameObject player = Prefab("player");
        player.AddComponent<GamePlayer>();
        player.AddComponent<PlayerDeck>();
        // The fleet has seven entries in this order; both scouts are the same ShipData object.
        player.AddComponent<PlayerFleet>().fleetData.AddRange(new[] { mother, lancer, gunship, frigate, scout, scout, tender });
        player.AddComponent<PlayerInput>();
        return player;
    }

    /// <summary>
    /// The arguments after the name are health, shield, damage, bandwidth and restore cost; the
    /// frigate, for instance, gets 4, 2, 3, 3 and 4. The asset name and the display name are both
    /// set to the type name.
    /// </summary>
    static ShipData ShipType(string name, int health, int shield, int damage, int bandwidth, int restoreCost, string info)
    {
        ShipData data = ScriptableObject.CreateInstance<ShipData>();
        data.name = name;
        data.displayName = name;
        data.health = health;
        data.shield = shield;
        data.damage = damage;
        data.bandwidth = bandwidth;
        data.restoreCost = restoreCost;
        data.shipInfo = info;
        return data;
    }

    /// <summary>A ship type's graphic: one sprite per faction, a shake, a weapon (on a turret if asked).</summary>
    static GameObject Graphic(string type, char mark, GameObject projectile, bool turret)
    {
        GameObject graphic = Prefab(type + " graphic");
        ShipGraphics graphics = graphic.AddComponent<ShipGraphics>();
        GameObject hull = Child("hull", graphic);
        hull.AddComponent<Shake>();
        // Adds one sprite per faction 1 to 4, each also entered in Marks as a digit plus the type
        // letter. For example, "frigate f2" becomes "2F", a two-character mark that TextScreen
        // treats as the cell body. Rebuilding the match writes the same values again.
        for (int f = 1; f <= 4; f++)
        {
            string name = type + " f" + f;
            Marks[name] = f.ToString() + mark;
            graphics.FactionSprites.Add(new Sprite(name));
        }
        graphics.ShipRenderer = hull.AddComponent<SpriteRenderer>();
        // The renderer starts on the faction 1 sprite.
        graphics.ShipRenderer.sprite = graphics.FactionSprites[0];
        AttackHandler weapon = graphic.AddComponent<AttackHandler>();
        weapon.projectile = projectile;
        weapon.amountToFire = 2;
        weapon.delayBetweenShots = 0.1f;
        weapon.pauseAmount = 0.5f;
        GameObject gunMount = graphic;
        // Without a turret the fire point sits on the graphic root. With one, it goes on the
        // turret child, so it follows the turret's rotation.
        if (turret)
        {
            gunMount = Child("turret", graphic);
            Spr(gunMount, "turret");
            weapon.turret = gunMount.transform;
            weapon.swivelTime = 0.2f;
        }
        weapon.firePoint = Child("fire point", gunMount, 0, 0.3f).transform;
        return graphic;
    }

    // ---------- hand panel ----------

    static GameObject HandPanelPrefab()
    {
        // The true flag gives the root a RectTransform.
        GameObject root = Prefab("hand panel", true);
        HandPanel panel = root.AddComponent<HandPanel>();
        panel.playerNameText = Label(root.transform, "player", "");
        panel.shipText = Label(root.transform, "ship", "");
        panel.sufficientOrders = Flag(root, "orders ok");
        panel.insufficientOrders = Flag(root, "not enough orders");
        panel.cardSelect = Flag(root, "pick a card");
        panel.shipSelect = Flag(root, "pick a ship");
        panel.gridParent = Ui("hand", root.transform).transform;
        panel.handPanelEntryPrefab = HandEntryPrefab();

        GameObject end = Ui("end turn", root.transform);
        Img(end, "end turn");
        EndTurnButton button = end.AddComponent<EndTurnButton>();
        // Each Flag starts inactive.
        button.selectedObj = Flag(end, "selected");
        button.passTurnButton = Flag(end, "pass turn");
        button.respawnShipButton = Flag(end, "respawn ship");
        button.amountSaved = Label(end.transform, "saved", "");
        button.shipToSpawn = Img(Ui("ship to spawn", end.transform), "ship to spawn");
        panel.endTurnButton = end;

        // A world-space sprite inside the UI template. "selected ship" maps to "*" in Marks, and a
        // 0.3 vertical offset is small enough to round back to the ship's own cell on the text
        // board.
        GameObject marker = Child("selected ship", root);
        Spr(marker, "selected ship");
        marker.AddComponent<SelectedShipDisplay>().offset = new Vector3(0, 0.3f, 0);
        return root;
    }

    static GameObject HandEntryPrefab()
    {
        GameObject card = Prefab("card", true);
        Img(card, "card");
        HandPanelEntry entry = card.AddComponent<HandPanelEntry>();
        entry.selectedBorder = Flag(card, "selected");
        entry.reservedIndicator = Flag(card, "reserved");
        // Three order slots, indexed 0 to 2, each with three icon images.
        for (int t = 0; t < 3; t++)
        {
            GameObject order = Ui("order " + (t + 1), card.transform);
            TransmissionEntry transmission = order.AddComponent<TransmissionEntry>();
            transmission.index = t;
            transmission.images = new Image[3];
            for (int i = 0; i < 3; i++) transmission.images[i] = Img(Ui("icon", order.transform), "icon");
        }
        return card;
    }

    // ---------- sounds ----------

    /// <summary>Persistent: the first SoundConfig keeps itself across loads, later ones destroy themselves.</summary>
    static void BuildSounds()
    {
        GameObject music = new GameObject("music");
        music.AddComponent<AudioSource>();
        SoundConfig config = music.AddComponent<SoundConfig>();
        // Adds one child per SoundConfig.Sound value, each with its own AudioSource, to entries in
        // enum order.
        foreach (SoundConfig.Sound sound in Enum.GetValues(typeof(SoundConfig.Sound)))
        {
            GameObject go = Child(sound.ToString(), music);
            go.AddComponent<AudioSource>();
            SoundEntry entry = go.AddComponent<SoundEntry>();
            entry.sound = sound;
            config.entries.Add(entry);
        }
    }

    // ---------- small helpers ----------

    static CardData Card(string name, int count, params TransmissionData[] orders)
    {
        CardData card = ScriptableObject.CreateInstance<CardData>();
        card.name = name;
        card.displayName = name;
        card.numInDeck = count;
        // The orders are copied into a new list, so the params array is not kept.
        card.transmissionData = new List<TransmissionData>(orders);
        return card;
    }

    static TransmissionData Move(params Dir[] steps)
    {
        TransmissionData_Move move = ScriptableObject.CreateInstance<TransmissionData_Move>();
        move.Type = TransmissionData.TransmissionType.Move;
        // Steps are kept in the given order; Come Left, for example, is Forward then Left.
        move.Movement = new List<Dir>(steps);
        return move;
    }

    static TransmissionData Attack(params Dir[] directions)
    {
        TransmissionData_Attack attack = ScriptableObject.CreateInstance<TransmissionData_Attack>();
        attack.Type = TransmissionData.TransmissionType.Attack;
        attack.Attacks = new List<Dir>(directions);
        return attack;
    }

    static TransmissionData Shield(int amount)
    {
        TransmissionData_Shield shield = ScriptableObject.CreateInstance<TransmissionData_Shield>();
        shield.Type = TransmissionData.TransmissionType.Shield;
        shield.shieldAmount = amount;
        return shield;
    }

    static TransmissionData Draw(int amount)
    {
        TransmissionData_DrawCard draw = ScriptableObject.CreateInstance<TransmissionData_DrawCard>();
        draw.Type = TransmissionData.TransmissionType.Draw;
        draw.drawAmount = amount;
        return draw;
    }

    /// <summary>Sprites in Direction order: Forward, Back, Left, Right.</summary>
    static Sprite[] DirSprites(string kind)
    {
        return new[] { new Sprite(kind + " F"), new Sprite(kind + " B"), new Sprite(kind + " L"), new Sprite(kind + " R") };
    }

    static GameObject Prefab(string name, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays false keeps the local transform as set. This line throws if
        // BuildMatch has not yet created prefabs.
        go.transform.SetParent(prefabs.transform, false);
        return go;
    }

    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // z is always 0, so children stay in their parent's plane.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at the scene root, as with each canvas.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static SpriteRenderer Spr(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // Each call makes a new Sprite named after the argument, and that name is what TextScreen
        // looks up in Marks.
        renderer.sprite = new Sprite(sprite);
        return renderer;
    }

    static Image Img(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        // Opaque white, so TextScreen prints the image with no percentage until its alpha changes.
        image.color = Color.white;
        return image;
    }

    /// <summary>A UI object that is only an image, shown or hidden by the scripts.</summary>
    static GameObject Flag(GameObject parent, string sprite)
    {
        GameObject go = Ui(sprite, parent.transform);
        Img(go, sprite);
        go.SetActive(false);
        return go;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        label.color = Color.white;
        return label;
    }
}
