/*
 * Builds the home station and its docking interface at scene-build time. It creates the station as
 * a saved persistent prefab that orbits HomeStar, the shipbuilder's hex grid with a three-renderer
 * cell prefab, a HUD alert dialogue, and the station UI with Command, Research and Shipyard
 * screens. The grid, alert, screens and UI are left inactive and are reached later through
 * shipbuilder.grid, Ui.alert and Ui.stationScreen. StationButton makes each station button and
 * wires its click to the given action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Docking: the home station, the station UI with its buttons and screens, the alert panel, and
/// the shipyard's grid where a docked ship is parked.
/// </summary>
public static partial class Scene
{
    static partial void BuildStation()
    {
        // Identity, docking and rotation components are all set before SavePrefab, which comes
        // last in this block.
        PersistentObject station = Child<PersistentObject>("Home Station", HomeSector.transform);
        station.transform.position = new Vector3(-20, 0, -160);
        station.persistentId = "station_home";
        station.prefabName = "Home Station";
        station.gameObject.AddComponent<DockingStation>().stationName = "Meridian Station";
        station.gameObject.AddComponent<Rigidbody>();
        RotatingStation rotating = station.gameObject.AddComponent<RotatingStation>();
        rotating.orbitted = HomeStar;
        rotating.rotationForce = 0.2f;
        SavePrefab(station.gameObject);

        // The shipbuilder sits far from the station, at z -1000 against -160.
        Shipbuilder shipbuilder = RootOf<Shipbuilder>();
        shipbuilder.transform.position = new Vector3(0, 0, -1000);
        shipbuilder.grid = Child<HexGrid<ShipGridCell>>("Shipyard Grid", shipbuilder.transform);
        shipbuilder.grid.horizontalSpacing = 1.5f;
        shipbuilder.grid.verticalSpacing = HEX_ROW;
        ShipGridCell cell = Prefab("Grid Cell").AddComponent<ShipGridCell>();
        cell.outline = Child<MeshRenderer>("Outline", cell.transform);
        cell.glow = Child<MeshRenderer>("Glow", cell.transform);
        cell.fill = Child<MeshRenderer>("Fill", cell.transform);
        // The chained assignment gives all three renderers the same Material instance, so changing
        // that material changes outline, glow and fill together.
        cell.outline.sharedMaterial = cell.glow.sharedMaterial = cell.fill.sharedMaterial = new Material(Shader.Find("Hex Cell"));
        shipbuilder.grid.cellPrefab = cell;
        // The grid starts hidden, like the UI built below.
        shipbuilder.grid.gameObject.SetActive(false);

        AlertDialogue alert = UI<AlertDialogue>("Alert", Hud, 500, 250);
        alert.titleText = UI<Text>("Alert Title", alert.transform, 480);
        alert.messageText = UI<Text>("Alert Message", alert.transform, 480, 150);
        Button ok = UI<Button>("Alert OK", alert.transform);
        UI<Text>("Alert OK Label", ok.transform).text = "OK";
        // OK only deactivates the alert's GameObject; the alert starts inactive until something
        // activates it.
        ok.onClick.AddListener(() => alert.gameObject.SetActive(false));
        alert.gameObject.SetActive(false);
        Ui.alert = alert;

        // A full-screen 1920 by 1080 root carries both the ModalDialogue and the StationUI, with
        // the panel as an equally sized child.
        GameObject go = UI("Station UI", Hud, 1920, 1080);
        go.AddComponent<ModalDialogue>();
        StationUI ui = go.AddComponent<StationUI>();
        ui.panel = UI("Station Panel", go.transform, 1920, 1080).GetComponent<RectTransform>();
        ui.areaTitle = UI<TextMeshProUGUI>("Area Title", ui.panel, 600);
        // Each button calls a StationUI method on click; Leave calls CloseStation.
        ui.commandButton = StationButton("Command", ui.panel, ui.OpenCommand);
        ui.researchButton = StationButton("Research", ui.panel, ui.OpenResearch);
        ui.shipyardButton = StationButton("Shipyard", ui.panel, ui.OpenShipyard);
        ui.leaveButton = StationButton("Leave", ui.panel, ui.CloseStation);

        ui.command = UI<CommandScreen>("Command Screen", ui.panel, 1400, 800);
        ui.command.areaName = "Command Deck";
        // A null action means the Profile button gets a Button component but no click listener.
        ui.command.commanderButton = StationButton("Profile", ui.command.transform, null);
        ui.research = UI<ResearchScreen>("Research Screen", ui.panel, 1400, 800);
        ui.research.areaName = "Research Lab";
        ui.research.researchPoints = UI<TextMeshProUGUI>("Research Points", ui.research.transform, 400);
        ui.shipyard = UI<ShipyardScreen>("Shipyard Screen", ui.panel, 1400, 800);
        ui.shipyard.areaName = "Shipyard";
        ui.shipyard.shipName = UI<TextMeshProUGUI>("Shipyard Ship Name", ui.shipyard.transform, 400);
        StatusBar hull = UI<StatusBar>("Hull Bar", ui.shipyard.transform, 400, 20);
        hull.fill = UI<Image>("Hull Fill", hull.transform, 400, 20);
        // All three screens start hidden, and command is named the default area, so it is
        // presumably the screen StationUI opens first; the panel and root are hidden too.
        ui.command.gameObject.SetActive(false);
        ui.research.gameObject.SetActive(false);
        ui.shipyard.gameObject.SetActive(false);
        ui.defaultArea = ui.command;
        ui.panel.gameObject.SetActive(false);
        go.SetActive(false);
        Ui.stationScreen = ui;
    }

    /// <summary>
    /// A UIButton with its label, back and attract images; onClick calls the given action, as the
    /// scene wires it.
    /// </summary>
    static UIButton StationButton(string label, Transform parent, UnityAction action)
    {
        UIButton button = UI<UIButton>(label + " Button", parent, 200, 40);
        Button click = button.gameObject.AddComponent<Button>();
        // Skipping null keeps a listener-less Button, as for Profile.
        if (action != null)
        {
            click.onClick.AddListener(action);
        }
        button.buttonBack = UI<Image>(label + " Back", button.transform, 200, 40);
        button.buttonAttract = UI<Image>(label + " Attract", button.transform, 200, 40);
        button.attractColor = new Color(1f, 0.8f, 0.2f, 1f);
        // The label is created after the back and attract images, so Unity UI draws it above them;
        // all three match the button's 200 by 40 size.
        button.buttonLabel = UI<TextMeshProUGUI>(label + " Label", button.transform, 200, 40);
        button.buttonLabel.text = label;
        return button;
    }
}
