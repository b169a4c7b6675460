using System;

namespace BRIRETO.Collections {
	/// <summary>Exception thrown if there are no items available.</summary>
	class EmptyCollectionException : Exception { }
}
