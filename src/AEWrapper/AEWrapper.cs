/*
 * Defines disposable wrappers around host footage and item double pointers, each implicitly
 * convertible to its raw pointer so AEUtil can dereference it. Release sets the disposed flag once
 * and suppresses finalization, but it leaves the pointer untouched. Dispose() reaches Release
 * through Dispose(true). Nothing in FootageHandle assigns its handle, so its conversion returns
 * null unless a derived class sets the protected field.
 */
using System;

namespace AEWrapper
{
    class FootageHandle : IDisposable
    {
        protected unsafe _AEGP_Footage** handle;
        protected bool disposed;

        // 呼び出し側で使えるもの
        public virtual void Release()
        {
            // The disposed flag makes a second Release a no-op.
            if (!disposed)
            {
                disposed = true;

                GC.SuppressFinalize(this);
            }
        }

        unsafe protected virtual void Dispose(bool disposeManagedResources)
        {
            // Dispose() passes true and the finalizer passes false. The false branch re-enters
            // through Dispose(), so both paths end in Release.
            if (disposeManagedResources)
            {
                // ここで破棄処理
                Release();
            }
            else
            {
                Dispose();
            }
        }

        // デストラクタ
        ~FootageHandle()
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
        /// Returns the stored slot itself, not a copy. Converting a null FootageHandle throws
        /// NullReferenceException.
        /// </summary>
        public unsafe static implicit operator _AEGP_Footage**(FootageHandle footage)
        {
            return footage.handle;
        }
    }

    class ItemHandle : IDisposable
    {
        protected unsafe _AEGP_Item** handle;
        protected bool disposed;

        // 呼び出し側で使えるもの
        public virtual void Release()
        {
            if (!disposed)
            {
                disposed = true;

                GC.SuppressFinalize(this);
            }
        }

        unsafe protected virtual void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                // ここで破棄処理
                Release();
            }
            else
            {
                Dispose();
            }
        }

        // デストラクタ
        ~ItemHandle()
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
        /// Stores the slot as given. GetItems passes a freshly allocated one whose content is an
        /// item pointer.
        /// </summary>
        unsafe public ItemHandle(_AEGP_Item** handle)
        {
            this.handle = handle;
            disposed = false;
        }

        /// <summary>
        /// Lets callers write (_AEGP_Item**)item, as AEUtil does before dereferencing.
        /// </summary>
        public unsafe static implicit operator _AEGP_Item**(ItemHandle item)
        {
            return item.handle;
        }
    }
}
