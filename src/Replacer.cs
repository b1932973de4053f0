using AEWrapper;
using Search_Replace_UI;

partial class Replacer
{
    public void Begin()
    {
        foreach (ItemHandle item in AEUtil.GetItems())
        {
            dict[AEUtil.GetItemID(item)] = item;
        }
    }

    /// <summary>
    /// Gives the item the footage at its new path; an item no longer in the project is skipped.
    /// </summary>
    public void Replace(Form1 form, ReplaceItem item)
    {
        ItemHandle handle;
        if (dict.TryGetValue(item.ID, out handle))
        {
            AEUtil.SetFootagePath(handle, item.NewPath);
        }
    }
}
