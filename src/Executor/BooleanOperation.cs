/*
 * Compares two strings under a comparison operator, as integers when both parse as int and as
 * strings otherwise. Compare turns the sign of compareValues into a bool for each of the six
 * comparison operators. BOOL_OR and BOOL_AND have no case, so they fall through to return false.
 */
using FParser.Parser.Expressions;

namespace FParser.Executor
{
    public static class BooleanOperation
    {
        public static bool Compare(string left, string right, EnumBooleanOperator op)
        {
            switch (op)
            {
                case EnumBooleanOperator.EQUAL:
                    return compareValues(left, right) == 0;
                case EnumBooleanOperator.GREATER_EQUAL:
                    return compareValues(left, right) >= 0;
                case EnumBooleanOperator.GREATER:
                    return compareValues(left, right) > 0;
                case EnumBooleanOperator.SMALLER:
                    return compareValues(left, right) < 0;
                case EnumBooleanOperator.SMALLER_EQUAL:
                    return compareValues(left, right) <= 0;
                case EnumBooleanOperator.NOTEQUAL:
                    return compareValues(left, right) != 0;
            }

            return false;
        }

        private static int compareValues(string left, string right)
        {
            // Both sides must parse for a numeric compare: "10" against "9" gives 10 > 9, while
            // the culture-sensitive string compare below would put "10" before "9".
            if ( isNumber(left) && isNumber(right) )
            {
                int leftValue = int.Parse(left);
                int rightValue = int.Parse(right);

                return leftValue.CompareTo(rightValue);
            }

            // Otherwise auto-comparing works

            return left.CompareTo(right);
        }

        private static bool isBool(string data)
        {
            bool value;
            return bool.TryParse(data, out value);
        }

        private static bool isNumber(string data)
        {
            int value;
            return int.TryParse(data, out value);
        }
    }
}
