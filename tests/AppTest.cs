using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ccu;
using HomeWP;
using Phone;
using Xunit;

// The tests share the CCU's fixed ports and the phone's one application.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from its own empty store and the CCU's shipped data, and drives the app on the
/// phone stand-in with the phone's commands.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected readonly CcuServer Ccu = CcuServer.Start();
    protected readonly StringWriter Output = new StringWriter();
    protected Host Phone;
    string store;

    protected AppTest() { UseStore(Path.Combine(Path.GetTempPath(), "wpmatic-" + Guid.NewGuid().ToString("N"))); }

    void UseStore(string folder)
    {
        store = folder;
        Environment.SetEnvironmentVariable("ISOSTORE", folder);
    }

    protected void Start() { Phone = Host.Start(typeof(App).Assembly, Output); }

    /// <summary>
    /// Quits the app and starts it again on a copy of its store, so that only what reached the
    /// database file is there.
    /// </summary>
    protected void Restart()
    {
        Phone.Do("quit");
        string old = store;
        UseStore(old + "-restart");
        Directory.CreateDirectory(store);
        foreach (string file in Directory.GetFiles(old)) File.Copy(file, Path.Combine(store, Path.GetFileName(file)));
        Start();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Phone.Do(command));
    }

    protected string Show() { return Phone.Do("show"); }

    /// <summary>
    /// The screen once it shows every text, or a failure after ten seconds.
    /// </summary>
    protected string WaitFor(params string[] texts)
    {
        string screen = Show();
        for (int i = 0; i < 200 && !texts.All(screen.Contains); i++)
        {
            Thread.Sleep(50);
            screen = Show();
        }
        foreach (string text in texts) Assert.Contains(text, screen);
        return screen;
    }

    protected static void Eventually(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(50);
        Assert.True(condition());
    }

    /// <summary>
    /// The number of the first element of that name after the line that holds the text.
    /// </summary>
    protected static string Number(string screen, string after, string name)
    {
        string[] lines = screen.Split('\n');
        int start = Array.FindIndex(lines, l => l.Contains(after));
        Assert.True(start >= 0, after + " is not on the screen");
        return lines.Skip(start).First(l => (l + " ").Contains(" " + name + " ")).Trim().Split(' ')[0];
    }

    /// <summary>
    /// Starts on an empty store, loads the devices from the CCU at 127.0.0.1 through the welcome
    /// and settings pages, and returns to the main page.
    /// </summary>
    protected void LoadDevices()
    {
        Start();
        Do("tap bt_Start", "type TB_CCUAddress 127.0.0.1", "tap bt_loadDevices");
        WaitFor("22 Geräte, 12 Räume, 13 Funktionen");
        Do("back");
        WaitFor("MainPage");
    }

    /// <summary>
    /// Taps the main page's app bar item "Einstellungen".
    /// </summary>
    protected void OpenSettings()
    {
        Do("tap " + Number(Show(), "Einstellungen", "ApplicationBarMenuItem"));
    }

    /// <summary>
    /// Shows the main page's rooms once the thermostat's setpoint, which shows two more lines
    /// above the room's controls, has arrived, so that the numbers on the screen stay.
    /// </summary>
    protected string ShowRooms()
    {
        Do("pivot pi_Rooms");
        return WaitFor("\"Stehlampe Wohnzimmer\"", "\"aus\"", "\"50%\"", "_tb1value \"22.5°C\"");
    }

    protected static HMDataContext Database() { return new HMDataContext(HMDataContext.DBConnectionString); }

    public void Dispose()
    {
        if (Phone != null) Phone.Do("quit");
        Ccu.Dispose();
        foreach (string folder in Directory.GetDirectories(Path.GetTempPath(), Path.GetFileName(store.Replace("-restart", "")) + "*"))
            Directory.Delete(folder, true);
        Assert.DoesNotContain("!!", Output.ToString());
    }
}
