/*
 * Gaussian kernel exp(-sigma * squared distance), with the squared distance expanded as v1·v1 +
 * v2·v2 - 2·v1·v2; identical vectors give 1, and sigma defaults to 0.001.
 */
using System;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel
{
	[Serializable]
	public class GaussKernel : Kernel
	{
		private double sigma;
	
		public GaussKernel (double sigma)
		{
			this.sigma = sigma;
		}
		
		public GaussKernel() {
			sigma = 0.001;
		}

		public override double evaluate(Instance ex1, Instance ex2)
		{
			iText.Knowledge.FeatureVector v1 = ex1.Values;
			iText.Knowledge.FeatureVector v2 = ex2.Values;
			
			double res = v1.SelfDotProduct() + v2.SelfDotProduct()	- 2*(v1*v2);
			res = Math.Exp(-sigma*res);

			return res;              
		}
	}
}
