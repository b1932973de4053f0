/* Stand-in for Windows' user32: SetWindowLongPtrW keeps nothing and returns 0. */
long SetWindowLongPtrW(long hWnd, int nIndex, void *dwNewLong)
{
    return 0;
}
