using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Extensions;

public static class AxisModelExtensions
{
    /// <summary>
    /// Order-insensitive comparison. Two nulls are equal and one null is unequal. Otherwise the
    /// sorted names must match, then each name's sorted values. Two empty sequences are equal.
    /// Example: {Color:[Red,Blue]} equals {Color:[Blue,Red]}.
    /// </summary>
    public static bool AxisEquals(this IEnumerable<AxisModel> left, IEnumerable<AxisModel> right)
    {
        bool result = false;

        if (left == null && right == null)
        {
            result = true;
        }
        else if (left == null && right != null)
        {
            result = false;
        }
        else if (left != null && right == null)
        {
            result = false;
        }
        else if (left != null && right != null)
        {
            if (left.Count() != right.Count())
                result = false;
            else
            {
                var leftNames = left.Select(x => x.Name).OrderBy(x => x);
                var rightNames = right.Select(x => x.Name).OrderBy(x => x);
                if (!leftNames.SequenceEqual(rightNames))
                    result = false;
                else
                {
                    result = true;
                    // Sorting both sides by name puts same-named axes at the same index.
                    var leftArray = left.OrderBy(x => x.Name).ToArray();
                    var rightArray = right.OrderBy(x => x.Name).ToArray();
                    for (int i = 0; i < left.Count(); i++)
                    {
                        var leftValues = leftArray[i]?.Values?.Select(x => x.Value).OrderBy(x => x);
                        var rightValues = rightArray[i]?.Values?.Select(x => x.Value).OrderBy(x => x);
                        // An axis whose Values is null never matches, even when the other side's
                        // Values is also null.
                        if (!(leftValues != null && rightValues != null && leftValues.SequenceEqual(rightValues)))
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }
}
