/*
 * Tests the plug-in end to end against the in-memory host. Each test resets the project to three
 * items, opens the window through InnerBridge, and works its controls from a timer tick. It then
 * checks the list, the host's paths or the console output.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Search_Replace_UI;
using Xunit;

public class BridgeTests
{
    private readonly Form host = new Form();

    /// <summary>
    /// A static constructor runs once, before the first instance, so InitCustomAssembly is called
    /// only once for the whole class.
    /// </summary>
    static BridgeTests()
    {
        InnerBridge.InitCustomAssembly();
    }

    public BridgeTests()
    {
        HostApi.Items.Clear();
        HostApi.Add("a.mov", "/old/a.mov");
        HostApi.Add("b.mov", "/other/b.mov");
        HostApi.Add("solid", null);
    }

    // Runs the window over the host window; act drives it from a timer tick, then the window closes.
    private unsafe void Show(InnerBridge bridge, Action<Form1> act)
    {
        Exception error = null;
        // A Windows Forms timer ticks on the UI thread. The harness relies on bridge.Show not
        // returning until the window closes, so act runs while the window is open.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            Form1 form = Application.OpenForms.OfType<Form1>().First();
            try { act(form); }
            catch (Exception ex) { error = ex; }
            form.Close();
        };
        timer.Start();
        bridge.Show((HWND__*)host.Handle);
        timer.Dispose();
        // The error is rethrown only after the window has closed and Show has returned, keeping
        // its original stack trace, so a failed assertion fails the test.
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    private static void Check(Form1 form, string search, string replace)
    {
        form.Controls["searchBox"].Text = search;
        form.Controls["replaceBox"].Text = replace;
        Click(form, "Check");
    }

    private static void Click(Form1 form, string button)
    {
        ((Button)form.Controls[button]).PerformClick();
    }

    [Fact]
    public unsafe void WindowOpensOnceAndAgainAfterClosing()
    {
        InnerBridge bridge = new InnerBridge();
        Form1 first = null;
        Show(bridge, form =>
        {
            first = form;
            // A second Show while the window is open is expected to return at once, leaving
            // exactly one visible Form1.
            bridge.Show((HWND__*)host.Handle);
            Assert.True(form.Visible);
            Assert.Single(Application.OpenForms.OfType<Form1>());
        });
        // After closing, Show is expected to build a new Form1 rather than reuse the first.
        Show(bridge, form => Assert.NotSame(first, form));
    }

    [Fact]
    public void ResolverLoadsLibrariesBesideThePlugIn()
    {
        MethodInfo resolve = typeof(InnerBridge).GetMethod("CustomAssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
        // A full name carrying a version is expected to load Search_Replace_UI, and an unknown
        // name is expected to give null.
        Assembly found = (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Search_Replace_UI, Version=1.0.0.0") });
        Assert.Equal("Search_Replace_UI", found.GetName().Name);
        Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Missing") }));
    }

    [Fact]
    public void CheckListsOnlyFootageWhosePathHoldsTheText()
    {
        Show(new InnerBridge(), form =>
        {
            Check(form, "/old/", "/new/");
            // Of the three items, only a.mov's path holds "/old/", and the entry's text follows
            // ReplaceItem.ToString.
            Assert.Equal(new[] { "a.mov: /old/a.mov -> /new/a.mov" }, form.Items.Cast<object>().Select(i => i.ToString()));
        });
    }

    [Fact]
    public void CheckWithEmptySearchEmptiesTheList()
    {
        Show(new InnerBridge(), form =>
        {
            Check(form, "/old/", "/new/");
            Check(form, "", "/new/");
            Assert.Empty(form.Items);
        });
    }

    [Fact]
    public void ReplaceRelinksTheListedFootage()
    {
        Show(new InnerBridge(), form =>
        {
            Check(form, "/old/", "/new/");
            Click(form, "Replace");
        });
        Assert.Equal(new[] { "/new/a.mov", "/other/b.mov", null }, HostApi.Items.Select(i => i.Path));
    }

    [Fact]
    public void ReplaceSkipsAnItemThatLeftTheProject()
    {
        HostApi.Add("c.png", "/old/c.png");
        Show(new InnerBridge(), form =>
        {
            Check(form, "/old/", "/new/");
            // a.mov is removed between Check and Replace, so its listed entry no longer matches a
            // project item. c.png, listed after it, must still be relinked.
            HostApi.Items.RemoveAll(i => i.Name == "a.mov");
            Click(form, "Replace");
        });
        Assert.Equal("/new/c.png", HostApi.Items.Last().Path);
    }

    [Fact]
    public void PlayPreviewsTheSelectedItemOnly()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Show(new InnerBridge(), form =>
            {
                // "/" matches a.mov and b.mov but not the item without a path, so index 1 is
                // b.mov.
                Check(form, "/", "/");
                ListBox list = (ListBox)form.Controls["list"];
                list.SelectedIndex = 1;
                Click(form, "Play");
                // With no selection, Play raises nothing, so exactly one preview line is expected.
                list.SelectedIndex = -1;
                Click(form, "Play");
            });
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("Preview: b.mov /other/b.mov" + Environment.NewLine, output.ToString());
    }
}
