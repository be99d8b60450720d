/*
 * Names four COM HRESULT status codes in an enum backed by long.
 */
namespace Simple.ControlLibrary.FolderBrowser.Interop {
    /// <summary>
    /// HRESULT
    /// </summary>
    internal enum HRESULT : long {
        S_FALSE = 0x0001,
        S_OK = 0x0000,
        E_INVALIDARG = 0x80070057,
        E_OUTOFMEMORY = 0x8007000E
        }
    }
