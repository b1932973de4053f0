// Stand-in for the host application's plug-in API: the host's native handle types as empty
// structs, and a project of items held in memory with only the calls that AEWrapper.AEUtil makes.
// An item's handle is its ID cast to a pointer.
using System;
using System.Collections.Generic;

public struct HWND__ { }
public struct _AEGP_Item { }
public struct _AEGP_Footage { }

public class HostItem
{
    public Int32 ID;
    public string Name;
    public string Path; // null for an item without a file
}

public static unsafe class HostApi
{
    public static readonly List<HostItem> Items = new List<HostItem>();
    private static Int32 lastID = 0;

    public static void Add(string name, string path)
    {
        Items.Add(new HostItem { ID = ++lastID, Name = name, Path = path });
    }

    public static _AEGP_Item*[] GetItems()
    {
        _AEGP_Item*[] handles = new _AEGP_Item*[Items.Count];
        for (int i = 0; i < handles.Length; i++)
        {
            handles[i] = (_AEGP_Item*)Items[i].ID;
        }
        return handles;
    }

    private static HostItem Find(_AEGP_Item* item)
    {
        Int32 id = (Int32)item;
        return Items.Find(x => x.ID == id);
    }

    public static Int32 GetItemID(_AEGP_Item* item) { return Find(item).ID; }

    public static string GetItemName(_AEGP_Item* item) { return Find(item).Name; }

    public static string GetFootagePath(_AEGP_Item* item) { return Find(item).Path; }

    public static void SetFootagePath(_AEGP_Item* item, string path) { Find(item).Path = path; }

    public static void Preview(_AEGP_Item* item)
    {
        HostItem found = Find(item);
        Console.WriteLine("Preview: " + found.Name + " " + found.Path);
    }
}
