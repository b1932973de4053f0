/*
 * Hosts the search-and-replace window inside the host application. InitCustomAssembly must be
 * registered before types from neighbouring DLLs load, so they resolve from this assembly's
 * folder. Show builds Form1 once, routes its events to Searcher, Replacer and AEUtil.Play, makes
 * the host window its owner, and runs a message loop until it closes. OnFormClosed unhooks
 * handlers and clears form1, so a later Show can open a fresh window. Replacer keeps an
 * ID-to-handle dictionary that End empties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using Search_Replace_UI;
using System.Windows.Forms;

class InnerBridge : IDisposable
{
    public static void InitCustomAssembly()
    {
        // AssemblyResolve fires only after normal probing fails, so this handler is a fallback,
        // not an override.
        AppDomain.CurrentDomain.AssemblyResolve += CustomAssemblyResolve;
    }

    /// <summary>
    /// Used with GWL_HWNDPARENT, which on a top-level window sets its owner, keeping the form above
    /// the host window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
    private static extern unsafe long SetWindowLongPtrW(long hWnd, int nIndex, HWND__* dwNewLong);

    /// <summary>
    /// This field is non-null only while a window is open, and Show uses it as its guard.
    /// </summary>
    private Form1 form1;
    private Replacer replacer;
    private Searcher searcher = null;

    public InnerBridge()
    {
        form1 = null;
        replacer = new Replacer();
        searcher = null;
    }

    unsafe protected virtual void Dispose(bool disposeManagedResources)
    {
        if (disposeManagedResources)
        {
            if (form1 != null)
            {
                if (!form1.IsDisposed)
                {
                    form1.Dispose();
                    form1 = null;
                }
            }

            // ここで破棄処理
            GC.SuppressFinalize(this);

        }
        else
        {
            Dispose();
        }
    }

    // デストラクタ
    ~InnerBridge()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);

        // デストラクタを無効化します。
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// If a window already exists, the call does nothing. Otherwise it blocks in Application.Run
    /// until the form closes.
    /// </summary>
    public unsafe void Show(HWND__* hWnd)
    {
        if (form1 == null)
        {
            form1 = new Form1();

            form1.Check += new CheckEventHandler(OnCheck);
            form1.BeginReplace += new System.Action(OnBeginReplace);
            form1.EndReplace += new System.Action(OnEndReplace);
            form1.Replace += new ItemEventHandler(OnReplace);
            form1.Play += new ItemEventHandler(OnPlay);
            form1.FormClosed += new FormClosedEventHandler(OnFormClosed);

            // Reading Handle creates the native window, so its owner can be set before Run shows
            // it.
            var hWndPointer = form1.Handle;
            const int GWL_HWNDPARENT = -8;
            SetWindowLongPtrW(hWndPointer.ToInt64(), GWL_HWNDPARENT, hWnd);

            Application.Run(form1);
        }
    }

    private static System.Reflection.Assembly CustomAssemblyResolve(object sender, System.ResolveEventArgs args)
    {
        // DLLのパスが通ってなくても、同じフォルダから参照できるようにします
        Assembly executingAssembly = null;
        string assemblyFullPath = null;
        string assemblyPath = null;
        string assemblyFileName = null;

        executingAssembly = Assembly.GetExecutingAssembly();
        try
        {
            assemblyPath = System.IO.Path.GetDirectoryName(executingAssembly.Location);
            assemblyFileName = new System.Reflection.AssemblyName(args.Name).Name + ".dll";
            assemblyFullPath = System.IO.Path.Combine(assemblyPath, assemblyFileName);
            if (System.IO.File.Exists(assemblyFullPath))
            {
                return System.Reflection.Assembly.LoadFrom(assemblyFullPath);
            }
        }
        catch (Exception ex)
        {
            // Shows the attempted path with the error, then falls through to return null.
            System.Windows.Forms.MessageBox.Show(assemblyFullPath + "\n" + ex.Message);
        }

        return null;
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
        // Removal works with new delegate instances because delegate equality compares target and
        // method.
        form1.BeginReplace -= new System.Action(OnBeginReplace);
        form1.EndReplace -= new System.Action(OnEndReplace);
        form1.Replace -= new ItemEventHandler(OnReplace);
        form1.Check -= new CheckEventHandler(OnCheck);

        form1.FormClosed -= new FormClosedEventHandler(OnFormClosed);
        // Clearing form1 lets the next Show create a new window.
        form1 = null;
    }

    private void OnCheck(Search_Replace_UI.Form1 form, Search_Replace_UI.CheckOption option)
    {
        // A new Searcher serves each check. Its results are appended to the form's list, which
        // Check does not clear.
        Searcher searcher = new Searcher();
        searcher.Check(form, option);
    }

    private void OnBeginReplace()
    {
        // A replace run is Begin, then one Replace per item on the same Replacer, then End.
        replacer.Begin();
    }

    private void OnEndReplace()
    {
        replacer.End();
    }

    private void OnReplace(Form1 form, ReplaceItem item)
    {
        replacer.Replace(form, item);
    }

    private void OnPlay(Form1 form, ReplaceItem item)
    {
        // Previews by item ID, which AEUtil resolves by scanning the project.
        AEWrapper.AEUtil.Play(item.ID);
    }
}

partial class Searcher
{
    public void Check(Search_Replace_UI.Form1 form, Search_Replace_UI.CheckOption option)
    {
        Search_Replace_UI.ReplaceItem[] items = EnumerateItems(option);

        for (Int32 i = 0; i < items.Length; i++)
        {
            Search_Replace_UI.ReplaceItem item = items[i];
            form.Items.Add(item);
        }
    }
}

partial class Replacer
{
    /// <summary>
    /// This dictionary lives as long as the Replacer. End empties it, so entries do not carry over
    /// into the next run.
    /// </summary>
    private DicItems dict = new DicItems();

    public void End()
    {
        dict.Clear();
    }
}

/// <summary>
/// Named alias for a dictionary from Int32 keys to ItemHandle; it adds no members.
/// </summary>
class DicItems : Dictionary<Int32, AEWrapper.ItemHandle>
{

}
