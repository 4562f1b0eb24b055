/*
 * Tests how HomeMaticData parses script replies, when its load stages start, and rules the main
 * page applies when showing devices. ScriptParsingTests seeds devices into a fresh data context,
 * then feeds reply text straight into the private upload handlers by reflection, so no request is
 * sent. LoadStageTests reports stage completions through the private AProccessHasFinished and
 * watches what is stored and how often LoadingFinished fires. ControlRuleTests drives the page
 * through AppTest helpers and searches the screen text they return.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using HomeWP;
using Xunit;

/// <summary>
/// The script answers as the phone's WebClient hands them to HomeMaticData: ISO-8859-1 read as
/// UTF-8, so that every non-ASCII letter arrives as U+FFFD.
/// </summary>
public class ScriptParsingTests : AppTest
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts from its own freshly
    /// initialised data.
    /// </summary>
    readonly HomeMaticData data = new HomeMaticData();

    public ScriptParsingTests() { data.Init(); }

    /// <summary>
    /// The name handler drops lines for addresses not already stored, so these rows stand in for
    /// what listDevices reported. Every seeded device gets bus "RF".
    /// </summary>
    void Store(params string[] addresses)
    {
        foreach (string address in addresses) data.DataContext.HMDevices.InsertOnSubmit(new Device { Address = address, Bus = "RF" });
        data.DataContext.SubmitChanges();
    }

    void Reply(string handler, string answer)
    {
        // The answer goes in as the first constructor argument and the rest as null or false, so
        // the handler sees a reply with no error.
        var args = Activator.CreateInstance(typeof(UploadStringCompletedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { answer, null, false, null }, null);
        // The handler is looked up by name, so renaming it makes GetMethod return null and the
        // test fail only at run time. The sender passed is null.
        typeof(HomeMaticData).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, new[] { null, args });
    }

    void Names(string answer) { Reply("oWeb_UploadStringCompleted", answer); }

    void Variables(string answer) { Reply("oGetVar_UploadStringCompleted", answer); }

    string Name(string address) { return data.DataContext.HMDevices.Single(d => d.Address == address).DisplayName; }

    [Fact]
    public void Device_and_channel_lines_name_their_devices_and_store_rooms_and_functions()
    {
        Store("ABC0001", "ABC0001:1");
        // A device line is "address:name". A channel line starts with a colon, then gives address,
        // name, rooms and functions separated by ';', and each room or function ends with '!'.
        Names("ABC0001:Aktor Flur\n:ABC0001:1;Licht Flur;Flur!Bad!;Licht!\n");
        Assert.Equal("Aktor Flur", Name("ABC0001"));
        Assert.Equal("Licht Flur", Name("ABC0001:1"));
        Assert.Equal(new[] { "Bad", "Flur" }, data.DataContext.HMRoom.Where(r => r.Address == "ABC0001:1").Select(r => r.RoomName).OrderBy(r => r));
        Assert.Equal("Licht", data.DataContext.HMFunction.Single(f => f.Address == "ABC0001:1").Function);
    }

    [Fact]
    public void A_name_keeps_a_second_colon_part_only_when_it_is_no_number()
    {
        Store("A:1", "A:2", "A:3", "B");
        // Expected trace: "Lampe:Oben:1" keeps "Lampe:Oben" because its second part is not a
        // number. "Lampe:2:x" and the two-part "Lampe:Oben" both end as "Lampe". The device line
        // "B:Taster:Flur" ends as "Taster".
        Names(":A:1;Lampe:Oben:1;;\n:A:2;Lampe:2:x;;\n:A:3;Lampe:Oben;;\nB:Taster:Flur\n");
        Assert.Equal(new[] { "Lampe:Oben", "Lampe", "Lampe", "Taster" }, new[] { "A:1", "A:2", "A:3", "B" }.Select(Name));
    }

    [Fact]
    public void A_room_or_function_repeated_on_a_line_is_stored_once()
    {
        Store("A:1");
        // "Flur" twice plus "Bad" gives two rooms. "Licht" twice gives one function.
        Names(":A:1;Licht;Flur!Flur!Bad!;Licht!Licht!\n");
        Assert.Equal(2, data.DataContext.HMRoom.Count());
        Assert.Single(data.DataContext.HMFunction);
    }

    [Fact]
    public void Broken_umlauts_in_names_and_the_function_Verschluss_are_repaired()
    {
        Store("A:1");
        // U+FFFD stands where the ISO-8859-1 letter was lost. It must come back as 'ü' in a name,
        // while the function becomes "Verschluss".
        Names(":A:1;K\uFFFDche;;Verschlu\uFFFD!\n");
        Assert.Equal("Küche", Name("A:1"));
        Assert.Equal("Verschluss", data.DataContext.HMFunction.Single().Function);
    }

    [Fact]
    public void Lines_for_addresses_that_listDevices_did_not_report_are_dropped()
    {
        Store("A:1");
        // The Z lines name no stored device and must add none, so HMDevices still holds exactly
        // one row.
        Names("Z:Fremd\n:Z:1;Fremd;;\n:A:1;Bekannt;;\n");
        Assert.Equal("Bekannt", Name("A:1"));
        Assert.Single(data.DataContext.HMDevices);
    }

    [Fact]
    public void Variable_lines_with_the_exec_tag_too_few_fields_or_a_bad_field_are_skipped_alone()
    {
        Variables("1|100|Exec|1|2|2||||true|false|<xml><exec>/Test.exe</exec></xml>\n"
            + "2|100|Kurz\n"
            + "3|x|Zeit|1|2|2||||true|false|\n"
            + "4|100|Sichtbar|1|2|2||||ja|false|\n"
            + "5|100|Gut|7.5|4|0|\uFFFDC|-30|50|true|true|\n");
        SystemVariable stored = data.DataContext.HMVariables.Single();
        Assert.Equal(new object[] { 5, "Gut", "7.5", "°C", true }, new object[] { stored.ID, stored.Name, stored.Value, stored.Unit, stored.Logged });
        // The stored row and the in-memory list must be the same object, not copies.
        Assert.Same(stored, data.HMVariables.Single());
    }

    [Fact]
    public void A_variable_that_is_already_stored_is_updated_in_place()
    {
        Variables("5|100|Alt|1|2|2||||true|false|\n");
        SystemVariable first = data.HMVariables.Single();
        // Same ID 5, so the row is updated rather than added, and the tenth field "false" sets
        // Visible.
        Variables("5|200|Neu|2|2|2||||false|false|\n");
        Assert.Same(first, data.DataContext.HMVariables.Single());
        Assert.Equal(new object[] { "Neu", "2", false }, new object[] { first.Name, first.Value, first.Visible });
    }
}

public class LoadStageTests : AppTest
{
    [Fact]
    public void The_names_and_variables_stages_start_only_after_both_buses_and_loading_finishes_once()
    {
        var data = new HomeMaticData();
        data.Init();
        data.DataContext.HMCCUSettings.InsertOnSubmit(new CCUSettings { ConfigID = "TEST", CCU = "127.0.0.1", Port = 2000 });
        data.DataContext.HMDevices.InsertOnSubmit(new Device { Address = "KEQ0000001:1", Bus = "RF" });
        data.DataContext.SubmitChanges();
        int finished = 0;
        data.LoadingFinished += () => finished++;
        // LoadProcesses is a private nested enum, so its values are parsed by name.
        Type stages = typeof(HomeMaticData).GetNestedType("LoadProcesses", BindingFlags.NonPublic);
        MethodInfo report = typeof(HomeMaticData).GetMethod("AProccessHasFinished", BindingFlags.Instance | BindingFlags.NonPublic);

        report.Invoke(data, new[] { Enum.Parse(stages, "LoadRF") });
        // The pause gives a stage that wrongly started after only one bus time to store something
        // before the checks.
        System.Threading.Thread.Sleep(500);
        Assert.Null(data.DataContext.HMDevices.Single().DisplayName);
        Assert.Empty(data.DataContext.HMVariables);

        report.Invoke(data, new[] { Enum.Parse(stages, "LoadWired") });
        // Eventually waits until the names and variables stages have run and loading reported its
        // end.
        Eventually(() => finished > 0);
        Assert.Equal("Stehlampe Wohnzimmer", data.DataContext.HMDevices.Single().DisplayName);
        Assert.Equal(3, data.DataContext.HMVariables.Count());
        // LoadingFinished must fire exactly once, not once per finished stage.
        Assert.Equal(1, finished);
    }
}

public class ControlRuleTests : AppTest
{
    [Fact]
    public void Radio_devices_are_asked_on_2001_whatever_the_case_of_their_bus_and_wired_ones_on_2000()
    {
        LoadDevices();
        using (HMDataContext db = Database())
        {
            // The bus is set in lower case to show that the radio port is still chosen. The
            // differing "aus" and "an" states read after each device name then show which port
            // each device was asked on.
            db.HMDevices.Single(d => d.Address == "KEQ0000001:1").Bus = "rf";
            db.SubmitChanges();
        }
        ShowRooms();
        string screen = WaitFor("ts_Content \"an\"");
        Assert.Contains("ts_Content \"aus\"", screen.Substring(screen.IndexOf("Stehlampe")));
        Assert.Contains("ts_Content \"an\"", screen.Substring(screen.IndexOf("Gartenlicht")));
    }

    [Fact]
    public void A_rotary_handle_shows_closed_open_or_unknown_from_its_state()
    {
        LoadDevices();
        ShowRooms();
        // State 0 must show "geschlossen" and off, 2 "offen" and on, and any other value such as 5
        // "???" and on.
        foreach (var state in new[] { Tuple.Create(0, "\"geschlossen\" off"), Tuple.Create(2, "\"offen\" on"), Tuple.Create(5, "\"???\" on") })
        {
            Ccu.SetValue("KEQ0000009:1", "STATE", state.Item1, false);
            // Switching pivots away and back makes the page redraw with the new state.
            Do("pivot pi_Functions", "pivot pi_Rooms");
            WaitFor("toggleSwitch1 \"Fenstergriff Schlafzimmer\" " + state.Item2);
        }
    }

    [Fact]
    public void A_key_name_is_split_at_its_colon_into_title_and_button()
    {
        LoadDevices();
        string screen = ShowRooms();
        Assert.Contains("_button \"Licht\"", screen.Substring(screen.IndexOf("_dispName \"Flur\"")));
        using (HMDataContext db = Database())
        {
            // A name with no colon yields its whole text as title, and the button falls back to
            // "Drücken".
            db.HMDevices.Single(d => d.Address == "KEQ0000004:1").DisplayName = "Klingeltaster";
            db.SubmitChanges();
        }
        Do("pivot pi_Functions", "pivot pi_Rooms");
        screen = WaitFor("_dispName \"Klingeltaster\"");
        Assert.Contains("_button \"Drücken\"", screen.Substring(screen.IndexOf("Klingeltaster")));
    }

    [Fact]
    public void Device_groups_are_equal_by_their_key_alone()
    {
        // Equals compares only the key. The items are ignored, and an argument that is not a Group
        // is never equal.
        var group = new MainPage.Group<Device>("SWITCH", new Device[0]);
        Assert.True(group.Equals(new MainPage.Group<Device>("SWITCH", new[] { new Device() })));
        Assert.False(group.Equals(new MainPage.Group<Device>("DIMMER", new Device[0])));
        Assert.False(group.Equals("SWITCH"));
    }
}
