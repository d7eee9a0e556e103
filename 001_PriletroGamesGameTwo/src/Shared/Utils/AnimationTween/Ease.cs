/// <summary>
/// The easing curves of TweenEquations. Global, as the inspector fields of the gameplay settings
/// use it without a using.
/// </summary>
public enum Ease
{
    Linear
}
