/*
 * Defines a grid column for numeric properties. A cell shows its value in a padded TextBlock and
 * edits it in a NumericUpDown, both bound to the column's property through BindElement. Typed
 * text, a mouse press or F4 starts an edit, and any other input goes to the base class rules. When
 * an edit starts, the editor takes focus and typed text replaces its number, waiting for Loaded if
 * it cannot take focus yet. Committing pushes the editor's value to the bound source before the
 * base commit runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Reflection;
using MindFusion.UI.Silverlight;
using App.UndoRedo;

namespace MindFusion.DataViews.Silverlight
{
    public class NumericColumn : GridColumn
    {
        public NumericColumn(PropertyInfo propertyInfo) : base(propertyInfo) { }

        protected internal override FrameworkElement CreateViewer(object rowData)
        {
            TextBlock viewer = new TextBlock() { Padding = new Thickness(2.0, 0.0, 2.0, 0.0) };
            // The viewer binding uses AccessLevel.Viewer, while the editor below uses
            // AccessLevel.Editor.
            BindElement(viewer, TextBlock.TextProperty, AccessLevel.Viewer);
            return viewer;
        }

        protected internal override FrameworkElement CreateEditor(object rowData)
        {
            NumericUpDown editor = new NumericUpDown()
            {
                BorderThickness = new Thickness(0.0),
                Padding = new Thickness(0.0),
                IsEditable = true,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                SmallChange = 0.1,
                ButtonBackground = Brushes.LightGray 
            };
            BindElement(editor, NumericUpDown.ValueProperty, AccessLevel.Editor);
            return editor;
        }

        protected internal override bool ConfirmBeginEdit(RoutedEventArgs e)
        {
            // Any typed character or mouse press begins editing at once, so the first keystroke is
            // not lost.
            if (e is System.Windows.Input.TextCompositionEventArgs || e is MouseButtonEventArgs)
                return true;

            if (e is KeyEventArgs)
            {
                // Besides typed text and clicks, F4 is the only key that opens the editor here.
                // Other keys fall through to the base rules.
                if ((e as KeyEventArgs).Key == System.Windows.Input.Key.F4)
                    return true;
            }

            return base.ConfirmBeginEdit(e);
        }

        protected internal override void InitEditor(FrameworkElement editor, RoutedEventArgs e, GridCell senderCell)
        {
            // The base setup runs first, and only then is focus and the typed text applied.
            base.InitEditor(editor, e, senderCell);
            
            NumericUpDown numeric = editor as NumericUpDown;
            TextCompositionEventArgs text = e as TextCompositionEventArgs;
            // Typed text replaces the number, as in a text column. A new box is not in the tree
            // yet, so it takes the focus and the text once it is loaded.
            RoutedEventHandler init = (s, args) =>
            {
                numeric.Focus();
                if (text != null)
                    numeric.ReplaceText(text.Text);
            };
            // Focus returns false while the new box is not yet in the visual tree. In that case
            // the same handler runs later, on Loaded.
            if (numeric.Focus())
                init(numeric, e);
            else
                numeric.Loaded += init;
        }

        protected internal override void CommitEdit(FrameworkElement editor)
        {
            NumericUpDown numeric = editor as NumericUpDown;
            // The value is pushed explicitly to the bound source, so the row data holds the edited
            // number before the base commit runs.
            System.Windows.Data.BindingExpression be = numeric.GetBindingExpression(NumericUpDown.ValueProperty);
            be.UpdateSource();
            
            base.CommitEdit(editor);
        }

        protected internal override void CancelEdit(FrameworkElement editor)
        {
            base.CancelEdit(editor);
        }
    }
}
