namespace LANNOLIX.Commands
{
    /// <summary>
    /// A command that runs with one parameter.
    /// </summary>
    public interface IParamCommand<T>
    {
        void Execute(T param);
    }
}
