using System;

namespace BRIRETO.Api.Impl.Threading
{
	internal interface ISubscribeToApiAdvance
	{
		void Subscribe(Action onAdvance, Action<Exception> onError);
	}
}
