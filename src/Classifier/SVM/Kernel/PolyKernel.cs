/*
 * Polynomial kernel (x·y + 1)^degree with a static degree of 2 shared by all instances; a degree
 * of 1 or less would return the plain dot product.
 */
using System;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel
{
	/// <summary>
	/// Polynomial kernel
	/// </summary>
	[Serializable]
	public class PolyKernel : Kernel 
	{
		private static double degree = 2;

		public PolyKernel() {
		}

		public override double evaluate(Instance ex1, Instance ex2)
		{
			double res = ex1.Values*ex2.Values;

			if(degree>1)
				res=Math.Pow(res+1,PolyKernel.degree);

			return res;
		}
	}
}
