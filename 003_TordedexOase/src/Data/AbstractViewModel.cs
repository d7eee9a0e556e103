namespace Tordedex.Oase.Data
{
    /// <summary>
    /// The state a view shows; it raises PropertyChanged like a transfer object, and its Clone is a shallow copy.
    /// </summary>
    public abstract class AbstractViewModel : AbstractTransferObject
    {
        protected AbstractViewModel()
        { }

        public override ITransferObject Clone()
        {
            return (ITransferObject)MemberwiseClone();
        }
    }
}
