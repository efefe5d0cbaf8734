using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Behavior to keep the select all button of the datagrid as wide as the row header
    /// </summary>
    /// <remarks>
    /// <Grid Width="Auto" Height="Auto"
    ///        <Grid.Resources>
    ///            <Style TargetType = "{x: Type DataGridCell}" x:Key="NoOutline">
    ///                <Setter Property = "FocusVisualStyle" Value="{x:Null}" />
    ///            </Style> 
    /// &lt;DataGrid
    ///        SelectionMode = "Extended"
    ///        SelectionUnit = "Cell"
    ///        SelectedCellsChanged = "DataGrid_OnSelectedCellsChanged"
    ///        CellStyle = "{StaticResource NoOutline}"&gt;
    ///         &ltDataGrid.Columns&gt;
    ///         &ltDataGridTextColumn Header="Name"
    ///                                        Width="*"
    ///                                        IsReadOnly = "True"
    ///                                        Binding = "{Binding}" />
    ///         &ltDataGridTextColumn Header="October"
    ///                                        Width="*"
    ///                                        IsReadOnly = "True"
    ///                                        Binding = "{Binding}" />
    ///          &ltDataGridTextColumn Header="Orders"
    ///                                        Width="*"
    ///                                        IsReadOnly = &quot;True&quot;
    ///                                        Binding = &quot;{Binding}&quot; /&gt;
    ///                                 &lt;/DataGrid.Columns&gt;
    ///                             &lt;/DataGrid&gt;
    ///                         &lt;/Grid&gt;
    ///                             </remarks>
    public class DataGridBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Both are found after loading; CorrectButtonWidth does nothing while either is null.
        /// </summary>
        Button _selectAllButton;

        DataGridRowHeader _rowHeader;

        /// <summary>
        /// Attach widget
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Wait for DataGrid to load containers before configuring events
            this.AssociatedObject.Loaded += this.OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed straight away so a later Loaded event does not subscribe the handlers a
            // second time.
            this.AssociatedObject.Loaded -= this.OnLoaded;
            // Find the Select All button
            this._selectAllButton = FindChild<Button>(this.AssociatedObject, n => n.Command == DataGrid.SelectAllCommand);

            // Find the row header or wait until it is generated
            if (this.AssociatedObject.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                // Containers already exist, so the first row header can be found now.
                AddRowHeaderHandlers();
            }
            else
            {
                // Otherwise the header is looked up once generation completes.
                this.AssociatedObject.ItemContainerGenerator.StatusChanged += this.OnItemContainerGeneratorStatusChanged;
            }

            // Does nothing yet if the row header has not been found.
            this.CorrectButtonWidth();

            // a row might be added later after data is loaded, we need to check it always
            this.AssociatedObject.Columns.CollectionChanged += this.OnColumnsCollectionChanged;

            // need to check width always because it can change by user
            // removing/adding columns
            this.AssociatedObject.LayoutUpdated += this.OnRowHeaderLayoutUpdated;
        }

        /// <summary>
        /// StatusChanged also fires for intermediate states; only ContainersGenerated is acted on,
        /// after which the handler removes itself.
        /// </summary>
        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (this.AssociatedObject.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return;
            }

            this.AssociatedObject.ItemContainerGenerator.StatusChanged -= this.OnItemContainerGeneratorStatusChanged;

            AddRowHeaderHandlers();
        }

        /// <summary>
        /// Looks up the header and follows its layout and unloading; the width is corrected on the
        /// next layout pass, which calls CorrectButtonWidth.
        /// </summary>
        private void AddRowHeaderHandlers()
        {
            // find row header and update size to matche the select all button
            this._rowHeader = FindChild<DataGridRowHeader>(this.AssociatedObject);
            if (this._rowHeader != null)
            {
                this._rowHeader.LayoutUpdated += this.OnRowHeaderLayoutUpdated;
                this._rowHeader.Unloaded += this.OnRowHeaderUnloaded;
            }
        }
        // cleanup
        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (this._rowHeader != null)
            {
                this._rowHeader.LayoutUpdated -= this.OnRowHeaderLayoutUpdated;
                this._rowHeader.Unloaded -= OnRowHeaderUnloaded;
            }
            this.AssociatedObject.Columns.CollectionChanged -= this.OnColumnsCollectionChanged;
            this.AssociatedObject.LayoutUpdated -= this.OnRowHeaderLayoutUpdated;
            this.AssociatedObject.ItemContainerGenerator.StatusChanged -= this.OnItemContainerGeneratorStatusChanged;
            this.AssociatedObject.Loaded -= this.OnLoaded;
            this._rowHeader = null;
            this._selectAllButton = null;
        }

        /// <summary>
        /// The header element can be unloaded when rows are regenerated; the handlers move to a new
        /// header if one exists, otherwise _rowHeader stays null until the columns change.
        /// </summary>
        private void OnRowHeaderUnloaded(object sender, RoutedEventArgs e)
        {
            this._rowHeader.LayoutUpdated -= this.OnRowHeaderLayoutUpdated;
            this._rowHeader.Unloaded -= this.OnRowHeaderUnloaded;
            this._rowHeader = FindChild<DataGridRowHeader>(this.AssociatedObject);
            if (this._rowHeader != null)
            {
                // find row header and update size to matche the select all button
                this._rowHeader.LayoutUpdated += this.OnRowHeaderLayoutUpdated;
                this._rowHeader.Unloaded += this.OnRowHeaderUnloaded;
                this.CorrectButtonWidth();
            }
        }

        private void OnRowHeaderLayoutUpdated(object sender, EventArgs e)
        {
            this.CorrectButtonWidth();
        }

        /// <summary>
        /// A header found here also gets layout and unload handlers, so its later width changes are
        /// followed.
        /// </summary>
        private void OnColumnsCollectionChanged(object sender, EventArgs e)
        {
            // add layout handler when a row is added and we haven't already done it
            if (this._rowHeader == null)
            {
                this._rowHeader = FindChild<DataGridRowHeader>(this.AssociatedObject);
                if (this._rowHeader != null)
                {
                    // find row header and update size to matche the select all button
                    this._rowHeader.LayoutUpdated += this.OnRowHeaderLayoutUpdated;
                    this._rowHeader.Unloaded += this.OnRowHeaderUnloaded;
                }
            }

            this.CorrectButtonWidth();
        }

        /// <summary>
        /// Both elements get the larger of the two widths, e.g. button 20 and header 32 make both
        /// 32. Once widths are fixed they can only grow.
        /// </summary>
        private void CorrectButtonWidth()
        {
            if (this._selectAllButton == null || this._rowHeader == null)
            {
                return;
            }

            double width = Math.Max(this._selectAllButton.ActualWidth, this._rowHeader.ActualWidth);
            this._selectAllButton.Width = width;
            this._rowHeader.Width = width;
        }

        private static T FindChild<T>(DependencyObject root)
            where T : DependencyObject
        {
            return FindChild<T>(root, n => true);
        }

        /// <summary>
        /// Depth-first search of the visual tree: the root itself is tested first, then children in
        /// order; the first match is returned, or null.
        /// </summary>
        private static T FindChild<T>(DependencyObject root, Func<T, bool> predicate)
            where T : DependencyObject
        {
            T foundChild = root as T;
            if (foundChild != null && predicate(foundChild))
            {
                return foundChild;
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(root);
            // The loop stops as soon as a child subtree has returned a match.
            for (int i = 0; i < childrenCount && (foundChild == null || !predicate(foundChild)); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                foundChild = FindChild<T>(child, predicate);
            }

            return foundChild;
        }
    }
}
