namespace BRIRETO.SimpleInjector
{
	/// <summary>Creates a new <typeparamref name="T"/> from the container on each call.</summary>
	public interface ITransientFactory<out T>
		where T : class
	{
		T Create();
	}
}
