using System.Collections.Generic;
using AEWrapper;
using Search_Replace_UI;

partial class Searcher
{
    /// <summary>
    /// Every footage item whose path holds the search text, with the path that a replace gives it.
    /// </summary>
    private ReplaceItem[] EnumerateItems(CheckOption option)
    {
        List<ReplaceItem> found = new List<ReplaceItem>();
        if (string.IsNullOrEmpty(option.Search))
        {
            return found.ToArray();
        }
        foreach (ItemHandle item in AEUtil.GetItems())
        {
            string path = AEUtil.GetFootagePath(item);
            if (path != null && path.Contains(option.Search))
            {
                found.Add(new ReplaceItem
                {
                    ID = AEUtil.GetItemID(item),
                    Name = AEUtil.GetItemName(item),
                    Path = path,
                    NewPath = path.Replace(option.Search, option.Replace)
                });
            }
        }
        return found.ToArray();
    }
}
