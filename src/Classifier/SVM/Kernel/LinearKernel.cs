/*
 * Linear kernel: the dot product of the two instances' feature vectors.
 */
using System;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel
{
	[Serializable]
	public class LinearKernel : Kernel
	{
		public override double evaluate(Instance ex1,Instance ex2)
		{
			return ex1.Values*ex2.Values;
		}
	}
}
