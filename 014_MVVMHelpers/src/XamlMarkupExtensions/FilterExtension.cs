using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Share filter for views in Xaml
    /// </summary>
    /// <remarks>
    /// <Window.Resources>
    ///   <root:FilterExtension x:Key="filter">
    ///      <filter:PointConverter CoordinateType="RoundedX" SourceX="{Binding X}" OffsetX="250" />
    ///      <filter:PointConverter CoordinateType="RoundedX" SourceY="{Binding Y}" OffsetY="250" />
    ///   </root:FilterExtension>
    /// </Window.Resources>
    /// 
    /// 
    /// 
    /// <!--Grid with TextBlocks binding -->
    /// <Grid DataContext = "{Binding Source = {StaticResource the filter}, Mode=OneTime}" >
    ///      <Grid.ColumnDefinitions >
    ///         <ColumnDefinition Width="Auto"/>
    ///                                              <ColumnDefinition Width="Auto"/>
    ///                                              <ColumnDefinition Width="Auto"/>
    ///                                              <ColumnDefinition Width="Auto"/>
    ///                                              <ColumnDefinition Width="Auto"/>
    ///                                          </Grid.ColumnDefinitions> 
    /// 
    ///     <!--Pay attention to binding. X & Y property are uppercase, beacuse in filter we are using it-->
    ///                                          <TextBlock  Text = "{Binding X}" Grid.Row="0" Grid.Column="1" /> 
    ///                                          <TextBlock  Text = "{Binding Y}" Grid.Row="1" Grid.Column="0" /> 
    /// 
    ///     <!--It is used in the same way as a StringFormat-->
    ///                                     <TextBlock Text = "{Binding Length, StringFormat=(\{0:0.00\})}" Grid.Row="1" Grid.Column="1" HorizontalAlignment="Center" VerticalAlignment="Center"/> 
    ///                                  </Grid>
    /// </remarks>
    [ContentProperty("Filters")]
    public class FilterExtension : MarkupExtension
    {

        /// <summary>
        /// Filters
        /// </summary>
        public List<IFilter> Filters { get; private set; }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public FilterExtension()
        {
            // Filters is the content property, so the list must exist before the XAML children are
            // added to it.
            Filters = new List<IFilter>();
        }

        /// <summary>
        /// Provide extension method to provide value as filter
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The result is a FilterEventHandler, meant for a CollectionViewSource Filter event,
            // not a plain value. The handler reads Filters on every call, so filters added later
            // still take effect.
            FilterEventHandler eventHandler = ((s, e) =>
            {
                //filter items
                if (Filters.Select(filter => filter.Filter(e.Item)).Any(res => !res))
                {
                    // An item is rejected as soon as any filter returns false; Any stops at the
                    // first false, so later filters are not called for that item.
                    e.Accepted = false;
                    return;
                }

                // With no filters every item is accepted.
                e.Accepted = true;
            });
            return eventHandler;
        }
    }
}
