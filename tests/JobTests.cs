/*
 * Runs each job of the app end to end through the AppTest helpers. Do sends text commands such as
 * "tap", "type", "pivot", "slide", "open", "back" and "wait". Show and WaitFor return the printed
 * element tree, which the asserts search as plain text. Most tests call LoadDevices first and then
 * check one of three things: the shown pivots and pages, the stored rows through Database(), or
 * the values read from and written to Ccu. Number(screen, anchor, name) picks one of several
 * same-named elements for a command. Eventually and WaitFor cover results that arrive after the
 * command returns.
 */
using System.IO;
using System.Linq;
using HomeWP;
using Xunit;

/// <summary>
/// One test per job of the app, as a user runs it on the phone against the CCU stand-in.
/// </summary>
public class JobTests : AppTest
{
    [Fact]
    public void Start_with_an_empty_store_leads_from_the_welcome_page_to_the_settings()
    {
        Start();
        WaitFor("WelcomePage", "bt_Start");
        Do("tap bt_Start");
        WaitFor("SettingsPage", "Keine Homematic Geräte geladen!");
    }

    [Fact]
    public void Start_with_stored_devices_stays_on_the_main_page_and_the_welcome_page_sends_on()
    {
        // After "back" leaves the app, Show returns an empty string. After the restart, and still
        // after opening /Welcome.xaml, the first line is "  1 MainPage", so with stored devices
        // the welcome page does not stay on top.
        LoadDevices();
        Do("back");
        Assert.Equal("", Show());
        Restart();
        // Show reads the screen once without waiting, so this pause gives the restarted app time
        // to reach its first page.
        Do("wait 300");
        Assert.StartsWith("  1 MainPage", Show());
        Do("open /Welcome.xaml");
        Assert.StartsWith("  1 MainPage", Show());
    }

    [Fact]
    public void Loading_stores_the_devices_with_names_rooms_functions_and_variables()
    {
        LoadDevices();
        using (HMDataContext db = Database())
        {
            Assert.Equal(22, db.HMDevices.Count());
            Assert.Equal("Rollladen Tür", db.HMDevices.Single(d => d.Address == "KEQ0000003:1").DisplayName);
            Assert.Equal("Wired", db.HMDevices.Single(d => d.Address == "JEQ0000001:1").Bus);
            // KEQ0000007:1 sits in two rooms and so has two room rows; ordering the names makes
            // the check independent of storage order.
            Assert.Equal(new[] { "Flur", "Wohnzimmer" }, db.HMRoom.Where(r => r.Address == "KEQ0000007:1").Select(r => r.RoomName).OrderBy(r => r));
            Assert.Contains(db.HMFunction, f => f.Address == "KEQ0000008:1" && f.Function == "Verschluss");
            // Only visible variables are listed here; the reload test counts three stored, so one
            // of them is hidden.
            Assert.Equal(new[] { "Anwesenheit", "Temperatur Garten" }, db.HMVariables.Where(v => v.Visible).Select(v => v.Name));
        }
    }

    [Fact]
    public void Loading_with_an_empty_address_or_an_unreachable_ccu_ends_in_the_error_message()
    {
        Start();
        Do("tap bt_Start", "type TB_CCUAddress 127.0.0.9", "tap bt_loadDevices");
        Eventually(() => Output.ToString().Contains("[Verbindungsfehler] Die Homematic-Zentrale (CCU) ist nicht erreichbar"));
        // The load button must not be marked "(disabled)" after the error, and Single also demands
        // exactly one shown line naming bt_loadDevices.
        Assert.DoesNotContain("(disabled)", Show().Split('\n').Single(l => l.Contains("bt_loadDevices")));
        // Clearing the output keeps the first error message from satisfying the second wait.
        Output.GetStringBuilder().Clear();
        // The trailing space types an empty address, the second failing case.
        Do("type TB_CCUAddress ", "tap bt_loadDevices");
        Eventually(() => Output.ToString().Contains("[Verbindungsfehler]"));
        Assert.DoesNotContain("(disabled)", Show().Split('\n').Single(l => l.Contains("bt_loadDevices")));
    }

    [Fact]
    public void Loading_again_gives_the_same_counts_and_keeps_the_variables()
    {
        LoadDevices();
        OpenSettings();
        Do("tap bt_loadDevices");
        // The busy text of the new load must show first, then a summary whose counts 22, 12 and 13
        // match the first load.
        WaitFor("Bitte warten...");
        WaitFor("22 Geräte, 12 Räume, 13 Funktionen");
        // Still three variables after reloading: none are duplicated or dropped.
        using (HMDataContext db = Database()) Assert.Equal(3, db.HMVariables.Count());
    }

    [Fact]
    public void A_changed_ccu_address_is_kept_after_a_restart()
    {
        LoadDevices();
        OpenSettings();
        Do("type TB_CCUAddress 127.0.0.2");
        Restart();
        OpenSettings();
        // The text box line prints the field's text in quotes, so this finds the address typed
        // before the restart rather than 127.0.0.1.
        WaitFor("TB_CCUAddress \"127.0.0.2\"");
    }

    [Fact]
    public void Resetting_the_database_leaves_nothing_stored()
    {
        LoadDevices();
        OpenSettings();
        Do("tap bt_resetDB");
        WaitFor("Keine Homematic Geräte geladen!");
        Do("type TB_CCUAddress 127.0.0.1", "back");
        WaitFor("WelcomePage");
        // "[Exception]" would be a message box captioned Exception, printed in MessageBox's
        // "[caption] text" form; leaving the emptied settings must raise none.
        Assert.DoesNotContain("[Exception]", Output.ToString());
        Restart();
        WaitFor("WelcomePage");
        // Even the address typed before going back must not be stored: all four tables are empty.
        using (HMDataContext db = Database()) Assert.False(db.HMDevices.Any() || db.HMRoom.Any() || db.HMVariables.Any() || db.HMCCUSettings.Any());
    }

    [Fact]
    public void The_app_bar_item_opens_the_settings()
    {
        LoadDevices();
        OpenSettings();
        WaitFor("SettingsPage", "22 Geräte, 12 Räume, 13 Funktionen", "TB_CCUAddress \"127.0.0.1\"");
    }

    [Fact]
    public void The_rooms_pivot_shows_each_room_once_in_order_with_its_controls()
    {
        LoadDevices();
        string screen = ShowRooms();
        // Six headers in alphabetical order; a room holding several devices, such as Flur and
        // Wohnzimmer with KEQ0000007:1, still gets one header.
        Assert.Equal(new[] { "Bad", "Esszimmer", "Flur", "Garten", "Schlafzimmer", "Wohnzimmer" }, Headers(screen));
        // Searching from the Wohnzimmer header on checks that the lamp's caption comes after its
        // room's header.
        Assert.Contains("tb_Caption \"Stehlampe Wohnzimmer\"", screen.Substring(screen.IndexOf("TextBlock \"Wohnzimmer\"")));
        // The blind must appear within 400 characters after the Esszimmer header, that is, in the
        // lines right after it.
        Assert.Contains("_dispName \"Rollladen Tür\"", screen.Substring(screen.IndexOf("TextBlock \"Esszimmer\""), 400));
    }

    [Fact]
    public void The_functions_pivot_shows_each_function_once_with_its_controls()
    {
        LoadDevices();
        Do("pivot pi_Functions");
        // Waiting for "gekippt" as well makes sure the rotary handle's value has arrived before
        // the headers are read.
        string screen = WaitFor("\"Verschluss\"", "\"gekippt\"");
        Assert.Equal(new[] { "Beschattung", "Heizung", "Klima", "Licht", "Sicherheit", "Taster", "Verschluss" }, Headers(screen));
        Assert.Contains("tb_Caption \"Fenster Bad\"", screen.Substring(screen.IndexOf("TextBlock \"Verschluss\"")));
    }

    [Fact]
    public void A_switch_set_as_favourite_shows_under_favourites_until_deleted()
    {
        LoadDevices();
        Do("tap " + Number(ShowRooms(), "Stehlampe Wohnzimmer", "mi_Favorit"), "pivot pi_Favorites");
        string screen = WaitFor("\"Stehlampe Wohnzimmer\"", "\"aus\"");
        // After deleting, switching to rooms and back shows the favourites anew, and the 200 ms
        // wait lets them settle before Show reads once.
        Do("tap " + Number(screen, "Stehlampe Wohnzimmer", "mi_DelFavorit"), "pivot pi_Rooms", "pivot pi_Favorites");
        Do("wait 200");
        Assert.DoesNotContain("Stehlampe", Show());
    }

    [Fact]
    public void The_variables_pivot_shows_the_visible_variables_with_value_unit_and_time()
    {
        LoadDevices();
        Do("pivot pi_Variables");
        string screen = WaitFor("_varName \"Anwesenheit\"", "_varName \"Temperatur Garten\"", "_varValue \"7.5°C\"");
        // The hidden one of the three stored variables must not be listed.
        Assert.DoesNotContain("Alarmzone", screen);
        // The expected text is the seconds count added to 1970-01-01, printed with DateTime's
        // default format for the current culture.
        Assert.Contains(new System.DateTime(1970, 1, 1).AddSeconds(1765713600).ToString(), screen);
    }

    [Fact]
    public void The_devices_pivot_groups_the_named_devices_by_type()
    {
        LoadDevices();
        Do("pivot pi_Devices");
        string[] shown = Headers(WaitFor("lls_Devices"));
        // 43 unnamed text blocks, group headers and device names counted together.
        Assert.Equal(21 + 22, shown.Length);
        // From INPUT_OUTPUT on, a type header is followed by its devices: Gartenlicht and Klingel,
        // then the KEY group starting with Flur:Licht.
        Assert.Equal(new[] { "INPUT_OUTPUT", "Gartenlicht", "Klingel", "KEY", "Flur:Licht" }, shown.SkipWhile(t => t != "INPUT_OUTPUT").Take(5));
    }

    [Fact]
    public void A_switch_shows_the_ccu_state_and_a_toggle_writes_it()
    {
        LoadDevices();
        var writes = new StringWriter();
        // TextWriter.Synchronized makes writes from any thread reach the StringWriter one at a
        // time.
        Ccu.Log = TextWriter.Synchronized(writes);
        string screen = ShowRooms();
        string shown = WaitFor("ts_Content \"an\"");
        Assert.Contains("ts_Content \"an\"", shown.Substring(shown.IndexOf("Gartenlicht")));
        Do("tap " + Number(screen, "Stehlampe Wohnzimmer", "toggleSwitch1"));
        Eventually(() => Equals(true, Ccu.GetValue("KEQ0000001:1", "STATE", false)));
        Assert.Contains("ToggleSwitch toggleSwitch1 on", Show().Substring(Show().IndexOf("Stehlampe")));
        // The log must hold exactly this one setValue, so merely showing the switches wrote
        // nothing.
        Eventually(() => writes.ToString().Trim() == "setValue KEQ0000001:1 STATE = True");
    }

    [Fact]
    public void A_dimmer_shows_its_level_and_writes_it_from_the_slider_and_the_buttons()
    {
        LoadDevices();
        string screen = ShowRooms();
        Assert.Contains("slider1 = 50", screen);
        Ccu.SetValue("KEQ0000002:1", "LEVEL", 0.456, false);
        // Changing pivots makes the rooms pivot show the new level: 0.456 prints as 45.6, rounded
        // to 46.
        Do("pivot pi_Functions", "pivot pi_Rooms");
        WaitFor("slider1 = 46");
        Do("wait 300");
        // The shown value must not be written back: after 300 ms the CCU still holds 0.456, not
        // 0.46.
        Assert.Equal(0.456, Ccu.GetValue("KEQ0000002:1", "LEVEL", false));
        // Sliding to 30 writes 30 / 100 = 0.3; bt_On and bt_off then write 1.0 and 0.0.
        Do("slide " + Number(screen, "Deckenlicht", "slider1") + " 30");
        Eventually(() => Equals(0.3, Ccu.GetValue("KEQ0000002:1", "LEVEL", false)));
        Do("tap bt_On");
        Eventually(() => Equals(1.0, Ccu.GetValue("KEQ0000002:1", "LEVEL", false)));
        Do("tap bt_off");
        Eventually(() => Equals(0.0, Ccu.GetValue("KEQ0000002:1", "LEVEL", false)));
    }

    [Fact]
    public void A_blind_shows_its_level_and_writes_it_when_the_slide_ends()
    {
        LoadDevices();
        ShowRooms();
        string screen = WaitFor("tValue \"30%\"");
        Assert.Contains("tValue \"30%\"", screen.Substring(screen.IndexOf("Rollladen")));
        // Sliding to 80 must write 0.8, and the label must then read 80%.
        Do("slide " + Number(screen, "Rollladen", "slider1") + " 80");
        Eventually(() => Equals(0.8, Ccu.GetValue("KEQ0000003:1", "LEVEL", false)));
        Assert.Contains("tValue \"80%\"", Show());
    }

    [Fact]
    public void A_key_press_reaches_the_ccu_as_press_short()
    {
        LoadDevices();
        string screen = ShowRooms();
        Assert.Contains("_dispName \"Flur\"", screen);
        // The anchor includes _dispName because Flur is also a room header; this picks the key
        // named Flur and its _button.
        Do("tap " + Number(screen, "_dispName \"Flur\"", "_button"));
        Eventually(() => Equals(true, Ccu.GetValue("KEQ0000004:1", "PRESS_SHORT", false)));
    }

    [Fact]
    public void A_smoke_detector_shows_ok_or_alarm()
    {
        LoadDevices();
        ShowRooms();
        // With STATE false the detector reads O.k.; once STATE is set true, switching pivots makes
        // it read Alarm.
        WaitFor("textBlock1 \"O.k.\"");
        Ccu.SetValue("KEQ0000005:1", "STATE", true, false);
        Do("pivot pi_Functions", "pivot pi_Rooms");
        WaitFor("textBlock1 \"Alarm\"");
        Do("open /Rooms.xaml");
        // Waits until the rooms page shows the Flur item and the setpoint before taking the Flur
        // item's reference from that screen.
        Do("pivot " + Number(WaitFor("PivotItem \"Flur\"", "_tb1value \"22.5°C\""), "PivotItem \"Flur\"", "PivotItem"));
        WaitFor("textBlock1 \"Alarm\"");
        // With Ccu disposed, leaving the Flur item and coming back makes the detector show "???"
        // instead of a state.
        Ccu.Dispose();
        Do("pivot " + Number(Show(), "PivotItem \"Bad\"", "PivotItem"));
        Do("pivot " + Number(Show(), "PivotItem \"Flur\"", "PivotItem"));
        WaitFor("textBlock1 \"???\"");
    }

    [Fact]
    public void A_thermostat_shows_temperature_humidity_and_setpoint()
    {
        LoadDevices();
        ShowRooms();
        WaitFor("_temp \"21.5°C\"", "_hum \"55%\"", "_tb1value \"22.5°C\"");
    }

    [Fact]
    public void A_motion_detector_shows_brightness_and_motion()
    {
        LoadDevices();
        ShowRooms();
        WaitFor("CheckBox cB_Motion on", "tB_Brightness \"120%\"");
    }

    [Fact]
    public void A_shutter_contact_shows_open_or_closed()
    {
        LoadDevices();
        ShowRooms();
        WaitFor("ts_Content \"geschlossen\"");
        // Setting the contact's STATE true and switching pivots turns "geschlossen" into "offen".
        Ccu.SetValue("KEQ0000008:1", "STATE", true, false);
        Do("pivot pi_Functions", "pivot pi_Rooms");
        WaitFor("ts_Content \"offen\"");
    }

    [Fact]
    public void A_rotary_handle_shows_tilted()
    {
        LoadDevices();
        ShowRooms();
        WaitFor("toggleSwitch1 \"Fenstergriff Schlafzimmer\" \"gekippt\" on");
    }

    [Fact]
    public void The_rooms_page_has_a_pivot_item_per_room_with_its_controls()
    {
        LoadDevices();
        Do("open /Rooms.xaml");
        string screen = WaitFor("Rooms", "_temp \"21.5°C\"", "_tb1value \"22.5°C\"");
        // Splitting a PivotItem line on quotes leaves its header text at index 1.
        Assert.Equal(new[] { "Bad", "Esszimmer", "Flur", "Garten", "Schlafzimmer", "Wohnzimmer" },
            screen.Split('\n').Where(l => l.Contains("PivotItem")).Select(l => l.Split('"')[1]));
        Do("pivot " + Number(screen, "PivotItem \"Wohnzimmer\"", "PivotItem"));
        WaitFor("tb_Caption \"Stehlampe Wohnzimmer\"", "\"aus\"");
    }

    [Fact]
    public void The_variables_page_shows_the_visible_variables()
    {
        LoadDevices();
        Do("open /Variables.xaml");
        string screen = WaitFor("Variables", "_varName \"Anwesenheit\"", "_varValue \"7.5°C\"");
        // Two VariableControl lines, one per visible variable of the three stored.
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("VariableControl")));
    }

    /// <summary>
    /// The texts of the unnamed text blocks: the group headers of a pivot.
    /// </summary>
    static string[] Headers(string screen)
    {
        // A line such as   7 TextBlock "Bad" matches. A named one such as   8 TextBlock tb_Caption
        // "x" does not, because the name stands between TextBlock and the quote. Multiline lets ^
        // and $ match at each line.
        return System.Text.RegularExpressions.Regex.Matches(screen, "^ *\\d+ +TextBlock \"(.*)\"$", System.Text.RegularExpressions.RegexOptions.Multiline)
            .Select(m => m.Groups[1].Value).ToArray();
    }
}
