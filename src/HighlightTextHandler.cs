/*
 * Declares a public delegate type for handlers that receive one string.
 */
namespace CygnusAddIn {
    public delegate void HighlightTextHandler(string data);
}
