/*
 * Implements IOutputScheme with fixed .NET numeric formats, which follow the current culture: N2
 * and N0 add group separators, P2 multiplies by 100 and adds a percent sign, and empty values show
 * as a dash.
 */
#region

using System;
using System.Windows.Media;
using PrefabComponent.Interfaces;

#endregion

namespace PrefabComponent.Util;

public class DefaultOutputScheme : IOutputScheme
{
    public string ConvertEmptyString()
    {
        return "-";
    }

    public string ConvertFloatData(double data)
    {
        return data.ToString("N2");
    }

    public string ConvertIntegerData(int data)
    {
        return data.ToString("N0");
    }

    public string ConvertPercentageData(double percentage)
    {
        return percentage.ToString("P2");
    }

    /// <summary>
    /// Only DataColor values get their own color: Default is green and Empty is transparent, while
    /// any other enum yields black; each call builds a new brush.
    /// </summary>
    public SolidColorBrush GetBrush(Enum color)
    {
        return new(color is DataColor dataColor
            ? dataColor switch
            {
                DataColor.Default => Colors.Green,
                DataColor.Empty => Colors.Transparent,
                _ => Colors.Black
            }
            : Colors.Black);
    }

    public enum DataColor
    {
        Default,
        Empty
    }
}
