/*
 * Carries three public float values; the empty constructor leaves each at zero until assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO.Compression;

namespace EvdaVan
{
	namespace MobileSnapSHOT
	{
		public class RunSpecification
		{
			public float stripWidth;
			public float pbase_meter;
			public float pbase_unity;

			public RunSpecification ()
			{
			}
		}
	}
}
