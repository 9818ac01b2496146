/*
 * Pairs a feature vector with its class label; Set compares that label with its two class fields
 * to turn it into +1 or -1.
 */
using System;

namespace iText.Classifier.SVM
{
	[Serializable]
	public class Instance
	{

		private string classField;
		private iText.Knowledge.FeatureVector values = null;
		public Instance(iText.Knowledge.FeatureVector FV, string classField)
		{
			this.values = FV;
			this.classField = classField;
		}


		public iText.Knowledge.FeatureVector Values
		{
			get
			{
				return values;
			}
		}

		public string ClassField
		{
			get
			{
				return classField;
			}
		}
	}
}
