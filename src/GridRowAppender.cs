/*
 * Places UI elements into a new bottom row of a WPF grid, one element per existing column. Each
 * call adds exactly one row definition, even when the element array is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Appends rows of elements to a grid, one element per column.
/// </summary>
public sealed class GridRowAppender
{
   private readonly Grid m_grid;

   public GridRowAppender(Grid grid)
   {
      this.m_grid = grid;
   }

   public void AddRow(UIElement[] elements)
   {
      // With no height given, the row uses the default GridLength, which is Auto-sized because
      // GridUnitType.Auto is that enum's zero value.
      this.AddRow(default(GridLength), elements);
   }

   public void AddRow(GridLength height, UIElement[] elements)
   {
      // The new row's index equals the row count before the add. For example, a grid with 3 rows
      // gets its new row at index 3.
      int rowIndex = this.m_grid.RowDefinitions.Count;
      this.m_grid.RowDefinitions.Add(new RowDefinition() { Height = height });

      int columnCount = this.m_grid.ColumnDefinitions.Count;
      // Elements beyond the grid's column count are never placed or added.
      for (int column = 0; column < Math.Min(elements.Length, columnCount); column++)
      {
         Grid.SetColumn(elements[column], column);
         Grid.SetRow(elements[column], rowIndex);

         // the last element spans the remaining columns
         if (column == elements.Length - 1 && elements.Length < columnCount)
         {
            // With 4 columns and 2 elements, the element at column 1 spans 4 - 1 = 3 columns.
            Grid.SetColumnSpan(elements[column], columnCount - column);
         }

         this.m_grid.Children.Add(elements[column]);
      }
   }
}
