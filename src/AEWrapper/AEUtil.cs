/*
 * Exposes host project items to managed code through ItemHandle wrappers. GetItems asks HostApi
 * for the raw item pointers and copies each one into an unmanaged slot that its ItemHandle points
 * at. The other methods cast the handle back to that slot, dereference it, and pass the item
 * pointer to the matching HostApi call. Play finds an item by ID this way and previews it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AEWrapper
{
    partial class AEUtil
    {
        /// <summary>
        /// The project's items, each handle copied into memory of its own for the wrapper to point at.
        /// </summary>
        public static unsafe List<ItemHandle> GetItems()
        {
            _AEGP_Item*[] handles = HostApi.GetItems();
            List<ItemHandle> items = new List<ItemHandle>();
            for (Int32 i = 0; i < handles.Length; i++)
            {
                // Each item gets its own pointer-sized slot, so the ItemHandle holds an
                // _AEGP_Item** that later calls dereference.
                _AEGP_Item** handle = (_AEGP_Item**)Marshal.AllocHGlobal(sizeof(_AEGP_Item*));
                *handle = handles[i];
                items.Add(new ItemHandle(handle));
            }
            return items;
        }

        public static unsafe Int32 GetItemID(ItemHandle item)
        {
            // The cast uses ItemHandle's implicit conversion to reach the slot filled in GetItems,
            // and the dereference yields the item pointer itself.
            return HostApi.GetItemID(*(_AEGP_Item**)item);
        }

        public static unsafe string GetItemName(ItemHandle item)
        {
            return HostApi.GetItemName(*(_AEGP_Item**)item);
        }

        // null for an item without a file
        public static unsafe string GetFootagePath(ItemHandle item)
        {
            return HostApi.GetFootagePath(*(_AEGP_Item**)item);
        }

        public static unsafe void SetFootagePath(ItemHandle item, string path)
        {
            HostApi.SetFootagePath(*(_AEGP_Item**)item, path);
        }

        public static unsafe void Play(Int32 id)
        {
            // This re-enumerates the whole project on every call. Only the first item with a
            // matching ID is previewed, and an unknown ID previews nothing.
            foreach (ItemHandle item in GetItems())
            {
                if (GetItemID(item) == id)
                {
                    HostApi.Preview(*(_AEGP_Item**)item);
                    return;
                }
            }
        }
    }
}
