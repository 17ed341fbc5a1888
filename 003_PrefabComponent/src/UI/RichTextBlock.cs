/*
 * A TextBlock that rebuilds its inlines whenever its DataContext changes. It clears them, then, if
 * the new context is a RichTextBlockViewModel with at least one run, adds a Run per entry carrying
 * its text, size, weight and foreground key; any other context leaves it empty.
 */
using Privotec.UI.Controls;
using PrefabComponent.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PrefabComponent.UI
{
    public class RichTextBlock : TextBlock
    {
        public RichTextBlock()
        {
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Inlines.Clear();

            if (DataContext is RichTextBlockViewModel viewModel && viewModel.RichTextRuns != null && viewModel.RichTextRuns.Count > 0)
            {
                // Runs are read once per DataContext change; later edits to RichTextRuns don't
                // appear until the context changes again.
                foreach (var textRun in viewModel.RichTextRuns)
                {
                    Run run = new Run
                    {
                        Text = textRun.Text,
                        FontSize = textRun.FontSize,
                        FontWeight = textRun.FontWeight
                    };

                    run.SetForegroundKey(textRun.ForegroundBrushKey);

                    Inlines.Add(run);
                }
            }
        }
    }
}
