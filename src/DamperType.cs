/// <summary>
/// Easing curve kinds for MathU.LerpDamper.
/// </summary>
public enum DamperType
{
    Inverted,
    LogBack,
    RepeatedIterationQuadratic
}
