/*
 * Status codes with Success at zero and three others from 100 to 102.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public enum APIStatusCode
	{
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102,
	}
}
