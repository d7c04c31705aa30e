/*
 * Compares a live game value against a target using a chosen operator, reading both through
 * getters on every evaluation. The operator is turned into a stored evaluator at construction, and
 * again whenever ComparisonOperator is set.
 */
using System;

namespace MIVEFEN.Rater.Controller
{
    /// <summary>
    /// T must be a comparable value type, such as int or bool.
    /// </summary>
    public class Condition<T> : ICondition
    where T : struct, IComparable<T>
    {
        /// <summary>
        /// A replaced getter takes effect on the next evaluation, because the evaluator calls the
        /// getters through these fields.
        /// </summary>
        public Func<T> targetValueGetter;
        public Func<T> gameValueGetter;

        private ConditionOperator comparisonOperator;

        private Func<bool> conditionEvaluator;

        public ConditionOperator ComparisonOperator
        {
            get { return comparisonOperator; }
            // Rebuilds the evaluator so that the new operator applies at once.
            set
            {
                comparisonOperator = value;
                CreateEvaluator();
            }
        }

        public Condition(Func<T> targetValueGetter,
                         Func<T> gameValueGetter,
                         ConditionOperator comparisonOperator)
        {
            this.targetValueGetter = targetValueGetter;
            this.gameValueGetter = gameValueGetter;
            this.comparisonOperator = comparisonOperator;

            CreateEvaluator();
        }

        /// <summary>
        /// Each operator compares the game value with the target via CompareTo. Game 5 against
        /// target 3 gives a positive result, so GreaterThan and GEqualThan hold. For bool, false
        /// sorts below true, so GEqualThan against a target of true needs true.
        /// </summary>
        private void CreateEvaluator()
        {
            switch (comparisonOperator)
            {
                case ConditionOperator.Equal:
                    conditionEvaluator = () => gameValueGetter().CompareTo(targetValueGetter()) == 0;
                    break;

                case ConditionOperator.NotEqual:
                    conditionEvaluator = () => !(gameValueGetter().CompareTo(targetValueGetter()) == 0);
                    break;

                case ConditionOperator.LessThan:
                    // Any negative CompareTo reads as less; small types and char may return other
                    // numbers than -1.
                    conditionEvaluator = () => gameValueGetter().CompareTo(targetValueGetter()) < 0;
                    break;

                case ConditionOperator.LEqualThan:
                    conditionEvaluator = () => gameValueGetter().CompareTo(targetValueGetter()) <= 0;
                    break;

                case ConditionOperator.GreaterThan:
                    // Any positive CompareTo, as for LessThan.
                    conditionEvaluator = () => gameValueGetter().CompareTo(targetValueGetter()) > 0;
                    break;

                case ConditionOperator.GEqualThan:
                    conditionEvaluator = () => gameValueGetter().CompareTo(targetValueGetter()) >= 0;
                    break;
            }
        }

        public bool IsSatisfied()
        {
            return conditionEvaluator();
        }

        /// <summary>
        /// Formats the text as "game [operator] target = result", e.g. "5 [GEqualThan] 3 = True".
        /// </summary>
        public string GetDebugString()
        {
            return   (gameValueGetter == null ? "null" : gameValueGetter().ToString())
                   + " [" + comparisonOperator + "] "
                   + (targetValueGetter == null ? "null" : targetValueGetter().ToString())
                   + " = " + IsSatisfied();
        }
    }
}
