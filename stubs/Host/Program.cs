// Stand-in for the host application: reads a project from a text file (a line "name|path" per
// footage item, a line without "|" is an item without a file), shows a main window, loads the
// plug-in and opens its window over the main one, then prints the project's items.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(args[1]))
        {
            string[] parts = line.Split('|');
            HostApi.Add(parts[0], parts.Length > 1 ? parts[1] : null);
        }
        Form main = new Form { Text = "Host" };
        main.Show();

        Type bridgeType = Assembly.LoadFrom(args[0]).GetType("InnerBridge");
        bridgeType.GetMethod("InitCustomAssembly").Invoke(null, null);
        IDisposable bridge = (IDisposable)Activator.CreateInstance(bridgeType);
        bridgeType.GetMethod("Show").Invoke(bridge, new object[] { main.Handle });
        bridge.Dispose();

        foreach (HostItem item in HostApi.Items)
        {
            Console.WriteLine(item.ID + " " + item.Name + " " + item.Path);
        }
    }
}
