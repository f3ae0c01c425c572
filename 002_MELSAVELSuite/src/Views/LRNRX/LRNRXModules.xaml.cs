using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

using MELSAVEL.Suite.ViewModels.LRNRX;

namespace MELSAVEL.Suite.Views.LRNRX
{
    public partial class LRNRXModules : Window
    {
        /// <summary>
        /// InitializeComponent runs first so the XAML-declared grids and resources exist before the
        /// view model, which receives this window, is constructed.
        /// </summary>
        public LRNRXModules()
        {
            InitializeComponent();

            // Set DataContext to ViewModel
            DataContext = new LRNRXModulesViewModel(this);
        }

        private void OverviewDataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The cast below relies on this column being generated as a DataGridTextColumn and
            // would throw InvalidCastException otherwise; FindResource throws if "datagridCenter"
            // is not found.
            if (e.PropertyName == "Staff Name")
            {
                // Keep staff name column as is
                e.Column.Width = new DataGridLength(150);
                ((DataGridTextColumn)e.Column).ElementStyle = (Style)FindResource("datagridCenter");
            }
            else
            {
                // Replace the column with a simple progress bar using dictionary indexer
                var templateColumn = new DataGridTemplateColumn
                {
                    Header = e.Column.Header,
                    Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                    CellTemplate = CreateSimpleProgressCellTemplate(e.PropertyName)
                };

                // Assigning e.Column swaps the generated column for the template one; the header
                // is carried over so the property name still shows, and star width splits the
                // remaining space evenly among these columns.
                e.Column = templateColumn;
            }
        }

        /// <summary>
        /// Works like the overview handler, but hidden tooltip columns are skipped and the cells
        /// carry tooltips.
        /// </summary>
        private void AppDataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Cancel generation of tooltip data columns
            if (e.PropertyName.EndsWith("_TooltipData"))
            {
                // Cancelling only stops the column from being shown; the "_TooltipData" value
                // stays on the row and is still read by the tooltip binding in
                // CreateProgressCellTemplate.
                e.Cancel = true;
                return;
            }

            if (e.PropertyName == "Staff Name")
            {
                // Keep staff name column as is
                e.Column.Width = new DataGridLength(150);
                ((DataGridTextColumn)e.Column).ElementStyle = (Style)FindResource("datagridCenter");
            }
            else
            {
                // Replace the column with a progress bar using dictionary indexer
                var templateColumn = new DataGridTemplateColumn
                {
                    Header = e.Column.Header,
                    Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                    CellTemplate = CreateProgressCellTemplate(e.PropertyName)
                };

                e.Column = templateColumn;
            }
        }

        /// <summary>
        /// Builds the same cell as CreateProgressCellTemplate but without a tooltip binding.
        /// </summary>
        private DataTemplate CreateSimpleProgressCellTemplate(string propertyName)
        {
            // Progress cell without tooltip
            var template = new DataTemplate();

            // A Grid puts both children in the same cell, so the text added second draws over the
            // bar.
            var gridFactory = new FrameworkElementFactory(typeof(Grid));

            // Background border
            var backgroundBorderFactory = new FrameworkElementFactory(typeof(Border));
            backgroundBorderFactory.SetValue(Border.CornerRadiusProperty, new CornerRadius(3));
            backgroundBorderFactory.SetValue(Border.HeightProperty, 20.0);
            backgroundBorderFactory.SetValue(Border.MarginProperty, new Thickness(2));
            // A path of the form "[X]" calls the row item's indexer with the column name; for
            // column "M1" the path is "[M1]".
            backgroundBorderFactory.SetValue(Border.BackgroundProperty, new Binding($"[{propertyName}]")
            {
                Converter = new ProgressBackgroundToColorConverter()
            });

            // Progress border
            var progressBorderFactory = new FrameworkElementFactory(typeof(Border));
            progressBorderFactory.SetValue(Border.CornerRadiusProperty, new CornerRadius(3));
            // Left alignment makes the bar grow from the left edge; otherwise the bound width
            // would be centered or stretched.
            progressBorderFactory.SetValue(Border.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            progressBorderFactory.SetValue(Border.HeightProperty, 20.0);
            progressBorderFactory.SetValue(Border.MarginProperty, new Thickness(2));

            // Width binding
            var widthMultiBinding = new MultiBinding()
            {
                Converter = new ProgressWidthMultiConverter()
            };
            // The first converter input is the raw cell value; it only yields a proportional width
            // when it is a string ending in "%".
            widthMultiBinding.Bindings.Add(new Binding($"[{propertyName}]"));

            // Searching one level up for a Border finds the background border that encloses this
            // one, so the bar width is a fraction of that border's actual width.
            var parentWidthBinding = new Binding("ActualWidth")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Border), 1)
            };
            widthMultiBinding.Bindings.Add(parentWidthBinding);

            progressBorderFactory.SetBinding(Border.WidthProperty, widthMultiBinding);
            progressBorderFactory.SetBinding(Border.BackgroundProperty, new Binding($"[{propertyName}]")
            {
                Converter = new ProgressToColorConverter()
            });

            // Percentage text
            var percentageTextFactory = new FrameworkElementFactory(typeof(TextBlock));
            percentageTextFactory.SetBinding(TextBlock.TextProperty, new Binding($"[{propertyName}]"));
            percentageTextFactory.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            percentageTextFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            percentageTextFactory.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
            percentageTextFactory.SetValue(TextBlock.FontSizeProperty, 11.0);
            percentageTextFactory.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);

            // Assemble
            backgroundBorderFactory.AppendChild(progressBorderFactory);
            // Order matters: the background border is added first and the text second, so the text
            // renders above the bar.
            gridFactory.AppendChild(backgroundBorderFactory);
            gridFactory.AppendChild(percentageTextFactory);

            template.VisualTree = gridFactory;
            return template;
        }

        /// <summary>
        /// Builds the same progress cell with a tooltip taken from the row's
        /// "&lt;column&gt;_TooltipData" entry.
        /// </summary>
        private DataTemplate CreateProgressCellTemplate(string propertyName)
        {
            // Create a data template for the progress bar column using dictionary indexer
            var template = new DataTemplate();

            var gridFactory = new FrameworkElementFactory(typeof(Grid));
            // A transparent brush, unlike a null background, makes the whole cell area respond to
            // the mouse, so the tooltip shows anywhere over the cell.
            gridFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            // For column "M1" this reads "[M1_TooltipData]", the same key
            // AppDataGrid_AutoGeneratingColumn hides; the converter returns null for anything that
            // is not ModuleTooltipData, which leaves the cell without a tooltip.
            gridFactory.SetBinding(ToolTipProperty, new Binding($"[{propertyName}_TooltipData]")
            {
                Converter = new ModuleTooltipConverter()
            });

            // Background border
            var backgroundBorderFactory = new FrameworkElementFactory(typeof(Border));
            backgroundBorderFactory.SetValue(Border.CornerRadiusProperty, new CornerRadius(3));
            backgroundBorderFactory.SetValue(Border.HeightProperty, 20.0);
            backgroundBorderFactory.SetValue(Border.MarginProperty, new Thickness(2));
            backgroundBorderFactory.SetValue(Border.BackgroundProperty, new Binding($"[{propertyName}]")
            {
                Converter = new ProgressBackgroundToColorConverter()
            });

            // Progress border
            var progressBorderFactory = new FrameworkElementFactory(typeof(Border));
            progressBorderFactory.SetValue(Border.CornerRadiusProperty, new CornerRadius(3));
            progressBorderFactory.SetValue(Border.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            progressBorderFactory.SetValue(Border.HeightProperty, 20.0);
            progressBorderFactory.SetValue(Border.MarginProperty, new Thickness(2));

            // Width binding
            var widthMultiBinding = new MultiBinding()
            {
                Converter = new ProgressWidthMultiConverter()
            };
            widthMultiBinding.Bindings.Add(new Binding($"[{propertyName}]"));

            var parentWidthBinding = new Binding("ActualWidth")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Border), 1)
            };
            widthMultiBinding.Bindings.Add(parentWidthBinding);

            progressBorderFactory.SetBinding(Border.WidthProperty, widthMultiBinding);
            progressBorderFactory.SetBinding(Border.BackgroundProperty, new Binding($"[{propertyName}]")
            {
                Converter = new ProgressToColorConverter()
            });

            // Percentage text
            var percentageTextFactory = new FrameworkElementFactory(typeof(TextBlock));
            percentageTextFactory.SetBinding(TextBlock.TextProperty, new Binding($"[{propertyName}]"));
            percentageTextFactory.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            percentageTextFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            percentageTextFactory.SetValue(TextBlock.ForegroundProperty, Brushes.Black);
            percentageTextFactory.SetValue(TextBlock.FontSizeProperty, 11.0);
            percentageTextFactory.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);

            // Assemble the visual tree
            backgroundBorderFactory.AppendChild(progressBorderFactory);
            gridFactory.AppendChild(backgroundBorderFactory);
            gridFactory.AppendChild(percentageTextFactory);

            template.VisualTree = gridFactory;
            return template;
        }
    }

    /// <summary>
    /// Turns a percentage string and a container width into a pixel width for the progress bar.
    /// </summary>
    public class ProgressWidthMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other input gives the 1-pixel fallback below, for example a non-string cell
            // value or a width that is not yet a double.
            if (values.Length == 2 &&
                values[0] is string percentText &&
                values[1] is double actualWidth &&
                percentText.EndsWith("%"))
            {
                // TryParse here uses the thread's current culture, not the culture argument, so
                // decimal separators follow the system setting.
                if (double.TryParse(percentText.Replace("%", ""), out double percentage))
                {
                    // Subtracts 4 for the progress border's 2-pixel margin on each side. Example:
                    // width 104 and "50%" give 100 available and a 50-pixel bar.
                    double availableWidth = Math.Max(0, actualWidth - 4); // Account for margins
                    double progressWidth = (percentage / 100.0) * availableWidth;
                    // Keeps the bar at least 1 pixel wide, so "0%" still draws a sliver; values
                    // above 100 are not capped, so "150%" at 100 available gives 150.
                    return Math.Max(1, progressWidth);
                }
            }
            // One pixel is the fallback for unparseable text, text without "%", or missing inputs.
            return 1.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way; writing back is not supported.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Builds a new ToolTip control for every conversion from a ModuleTooltipData value.
    /// </summary>
    public class ModuleTooltipConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ModuleTooltipData tooltipData)
            {
                // Create a completely custom tooltip with decorator
                var decorator = new Border
                {
                    MaxWidth = 400,
                    Padding = new Thickness(10),
                    Background = Brushes.White,
                    BorderBrush = new SolidColorBrush(Color.FromRgb(0, 27, 89)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(5)
                };

                var stackPanel = new StackPanel();

                // ModuleTitle is inserted into the header text as it is.
                var titleText = new TextBlock
                {
                    Text = $"Module: {tooltipData.ModuleTitle}",
                    FontSize = 12,
                    FontWeight = FontWeights.Bold,
                    Margin = new Thickness(0, 0, 0, 5)
                };
                stackPanel.Children.Add(titleText);

                // DataGrid listing the module items
                var tooltipDataGrid = new DataGrid
                {
                    MaxHeight = 200,
                    AutoGenerateColumns = false,
                    Background = Brushes.Transparent,
                    CanUserReorderColumns = false,
                    CanUserResizeColumns = false,
                    CanUserSortColumns = false,
                    GridLinesVisibility = DataGridGridLinesVisibility.None,
                    HeadersVisibility = DataGridHeadersVisibility.Column,
                    IsReadOnly = true,
                    ItemsSource = tooltipData.ModuleItems,
                    ColumnHeaderStyle = CreateCompactHeaderStyle()
                };

                // Because AutoGenerateColumns is false, only the two columns defined here appear,
                // bound to TypeDisplay and Title on each item in ModuleItems.
                var typeColumn = new DataGridTextColumn
                {
                    Header = "Type",
                    Binding = new Binding("TypeDisplay"),
                    Width = new DataGridLength(60),
                    ElementStyle = CreateCenterAlignedStyle()
                };
                tooltipDataGrid.Columns.Add(typeColumn);

                // Star width lets Title take whatever the 400-pixel maximum leaves after the
                // 60-pixel Type column and padding.
                var titleColumn = new DataGridTextColumn
                {
                    Header = "Title",
                    Binding = new Binding("Title"),
                    Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                    ElementStyle = CreateCenterAlignedStyle()
                };
                tooltipDataGrid.Columns.Add(titleColumn);

                // Add row coloring based on progress
                tooltipDataGrid.RowStyle = CreateProgressRowStyle();

                stackPanel.Children.Add(tooltipDataGrid);
                decorator.Child = stackPanel;

                // The tooltip style below strips the default chrome so the rounded decorator is
                // the only visible frame; the tooltip opens to the right of the cell, shifted 10
                // right and 10 up.
                var tooltip = new ToolTip
                {
                    Content = decorator,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Right,
                    HorizontalOffset = 10,
                    VerticalOffset = -10,
                    Style = CreateCustomTooltipStyle()
                };

                return tooltip;
            }
            // Returning null means no tooltip for values that are null or of another type.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private Style CreateCenterAlignedStyle()
        {
            var style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
            style.Setters.Add(new Setter(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center));
            return style;
        }

        /// <summary>
        /// Colors tooltip rows by comparing each item's ProgressDisplay to exact strings: "100%"
        /// gives light green, "0%" gives light pink, and any other value keeps the default
        /// background.
        /// </summary>
        private Style CreateProgressRowStyle()
        {
            var style = new Style(typeof(DataGridRow));

            // Light green trigger
            var lightGreenTrigger = new DataTrigger
            {
                Binding = new Binding("ProgressDisplay"),
                Value = "100%"
            };
            lightGreenTrigger.Setters.Add(new Setter(DataGridRow.BackgroundProperty, new SolidColorBrush(Color.FromRgb(144, 238, 144))));
            style.Triggers.Add(lightGreenTrigger);

            // Light red trigger
            var lightRedTrigger = new DataTrigger
            {
                Binding = new Binding("ProgressDisplay"),
                Value = "0%"
            };
            lightRedTrigger.Setters.Add(new Setter(DataGridRow.BackgroundProperty, new SolidColorBrush(Color.FromRgb(255, 182, 193))));
            style.Triggers.Add(lightRedTrigger);

            return style;
        }
        /// <summary>
        /// Clearing background, border, padding, margin and shadow leaves only the converter's
        /// custom Border visible.
        /// </summary>
        private Style CreateCustomTooltipStyle()
        {
            var style = new Style(typeof(ToolTip));

            // Remove all default styling
            style.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Transparent));
            style.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Transparent));
            style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
            style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(ToolTip.HasDropShadowProperty, false));

            return style;
        }

        /// <summary>
        /// Header style for the tooltip grid: dark blue, white, 20 pixels high with a 10-point
        /// font.
        /// </summary>
        private Style CreateCompactHeaderStyle()
        {
            var style = new Style(typeof(DataGridColumnHeader));

            // Dark blue header colors
            style.Setters.Add(new Setter(Control.BackgroundProperty,
                new SolidColorBrush(Color.FromRgb(0, 27, 89))));  // #001B59
            style.Setters.Add(new Setter(Control.ForegroundProperty,
                Brushes.White));
            style.Setters.Add(new Setter(Control.BorderBrushProperty,
                new SolidColorBrush(Color.FromRgb(0, 27, 89))));  // #001B59

            // Make header smaller
            style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
            // The negative left and top margin moves each header one pixel so neighbouring 1-pixel
            // borders overlap instead of doubling.
            style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(-1, -1, 0, 0)));
            style.Setters.Add(new Setter(FrameworkElement.HeightProperty, 20.0));
            style.Setters.Add(new Setter(Control.FontSizeProperty, 10.0));  // Smaller font
            style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center));

            return style;
        }
    }
}
