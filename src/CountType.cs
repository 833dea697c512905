/// <summary>
/// Comparison modes (equal, more, less, and the or-equal forms) for checking a count against a
/// target.
/// </summary>
public enum CountType
{
    EqualAmount,
    MoreThan,
    LessThan,
    MoreThanOrEqual,
    LessThanOrEqual
}
