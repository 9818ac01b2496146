using System;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel
{
	[Serializable]
	public class LinearKernel : Kernel
	{
		/// <summary>
		/// Plain dot product of the two feature vectors.
		/// </summary>
		public override double evaluate(Instance ex1,Instance ex2)
		{
			iText.Knowledge.FeatureVector v1 = ex1.Values;
			iText.Knowledge.FeatureVector v2 = ex2.Values;
            
			return (v1*v2);
		}
	}
}
