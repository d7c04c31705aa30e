namespace MIVEFEN.Rater.Controller
{
    /// <summary>
    /// How a Condition compares the game value with the target value.
    /// </summary>
    public enum ConditionOperator
    {
        Equal,
        NotEqual,
        LessThan,
        LEqualThan,
        GreaterThan,
        GEqualThan
    }
}
