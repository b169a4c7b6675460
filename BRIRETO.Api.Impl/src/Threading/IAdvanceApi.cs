namespace BRIRETO.Api.Impl.Threading
{
	internal interface IAdvanceApi
	{
		void Advance();
	}
}
