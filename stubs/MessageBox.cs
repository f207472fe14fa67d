// Stand-in for WPF's System.Windows.MessageBox, which Mono lacks: the caption and the text go to standard error.
namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
        }
    }
}
