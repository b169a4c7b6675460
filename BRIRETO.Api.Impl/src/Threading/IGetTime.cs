using System;

namespace BRIRETO.Api.Impl.Threading
{
	internal interface IGetTime
	{
		DateTime Now();
	}
}
