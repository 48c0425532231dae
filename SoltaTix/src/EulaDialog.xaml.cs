/*
 * Shows a dialog that loads an RTF license text from a file into its rich text box and lets the
 * user print it.
 */
namespace SoltaTix {
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class EulaDialog : Window {
        public EulaDialog(string fileName) {
            this.InitializeComponent();

            // If the file is missing, the box stays empty instead of failing. Otherwise the load
            // replaces the whole document range, from start to end.
            if(File.Exists(fileName)) {
                TextRange range = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
                FileStream fStream = new FileStream(fileName, FileMode.OpenOrCreate);
                range.Load(fStream, DataFormats.Rtf);
                fStream.Close();
            }
        }

        private void printButton_Click(object sender, RoutedEventArgs e) {
            PrintDialog pDialog = new PrintDialog();
            if(pDialog.ShowDialog() == true)
                pDialog.PrintDocument(((IDocumentPaginatorSource)richTextBox.Document).DocumentPaginator, "Printing EULA");
        }
    }
}
