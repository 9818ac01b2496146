/*
 * Trains per-category word weights from the counts of every other category, then assigns a
 * document to the category whose complement it fits worst. train must run before classify: it
 * takes the word count from the index, the feature sums from NaiveBayesClassifier.sumFeatures, and
 * keeps the categories so that classify can return one of them. Weights, word count, index,
 * categories and state pass through the serialization pair, so a deserialized instance can
 * classify without retraining. Progress subscribers get a percentage after each category is
 * weighed; they are not serialized.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using iText.Knowledge;
using log4net;

namespace iText.Classifier.NaiveBayes   {
	[Serializable]
	public class ComplementNaiveBayesClassifier : IMultiClassClassifier, ISerializable
	{

		[NonSerialized] 
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		private Categories categories = null;
		private Index index = null;
		private ClassifierState state =ClassifierState.UnTrained;
		private int numWords = 0;
		private ProgressHandler progress = null;
		private double[,] wordWeights;

		public ComplementNaiveBayesClassifier(Index index) 
		{	
			this.index=index;
			log.Debug("Complement Naive Bayes Classifier created.");
		}

		/// <summary>
		/// Restores the fields written by GetObjectData under the same keys; progress subscribers
		/// start empty.
		/// </summary>
		protected ComplementNaiveBayesClassifier(SerializationInfo info, StreamingContext context)
		{
			wordWeights = (double[,])info.GetValue("wordWeights",typeof(double[,]));
			numWords = info.GetInt32("numWords");
			index = (Index)info.GetValue("index",typeof(Index));
			categories = (Categories)info.GetValue("categories",typeof(Categories));
			state = (ClassifierState)info.GetValue("state",typeof(ClassifierState));
		}

		/// <summary>
		/// Weighs each word by its smoothed log share among the documents of every other category,
		/// that is of the category's complement.
		/// </summary>
		public void train(Categories categories) 
		{
			this.categories = categories;
			// train and classify both read vector features 0..numWords-1, so each document's
			// vector must hold at least as many features as the index has entries at training
			// time.
			numWords = index.Count;
			double[] totals = new double[categories.Count];
			double[,] sums = NaiveBayesClassifier.sumFeatures(categories, numWords, totals);
			wordWeights = new double[categories.Count,numWords];
			for (int i=0;i<categories.Count;i++) 
			{
				// The complement total is the summed feature mass of all categories except i.
				double complementTotal = 0;
				for (int k=0;k<categories.Count;k++) 
				{
					if (k!=i) complementTotal+=totals[k];
				}
				for (int j=0;j<numWords;j++) 
				{
					double complementSum = 0;
					for (int k=0;k<categories.Count;k++) 
					{
						if (k!=i) complementSum+=sums[k,j];
					}
					// Adding 1 keeps the log finite for words absent from the complement. Example:
					// numWords 3, complementSum 4, complementTotal 10 gives log(5/13), about
					// -0.96.
					wordWeights[i,j] = Math.Log((1+complementSum)/(numWords+complementTotal));
				}
				OnProgressChange(100.0*(i+1)/categories.Count);
			}
			state = ClassifierState.Trained;
		}
	
		public Category classify(Document document) 
		{
			if (document==null)
				throw new ArgumentNullException();
			if (this.State != ClassifierState.Trained)
				throw new ClassifierException("Need to train classifier first!");
			
			double[] sum = new double[categories.Count];
			for (int i=0;i<categories.Count;i++) 
			{
				double wordsInCategory=0;
				for (int j=0;j<numWords;j++) {
					double val = document.Vector[j];
					wordsInCategory+=val*wordWeights[i,j];
				}
				sum[i]=wordsInCategory;
			} 
			
			// A low score means the document resembles the other categories least. Example: scores
			// -40 and -55 pick index 1. Because the comparison is strict, a tie keeps the earlier
			// category.
			int minimalComplements = 0;
			for (int i=0;i<categories.Count;i++) 
			{
				if (sum[i]<sum[minimalComplements]) 
				{
					minimalComplements = i;
				}
			}
			return categories[minimalComplements];
		}

		public ClassifierState State 
		{
			get{
				return state;
			}
		}

		protected void OnProgressChange(double percent) {
			if (progress!=null) 
			{
				progress(percent);
			}
		}

		public override String ToString() 
		{
			return "Complement Naive Bayes Classifier";
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("wordWeights",wordWeights);
			info.AddValue("numWords",numWords);
			info.AddValue("categories",categories);
			info.AddValue("index",index);
			info.AddValue ("state", state);
		}

		public event ProgressHandler Progress
		{
			add {
				progress += value;
			}
			remove {
				progress -= value;
			}
		}
	  } // class ComplementNaiveBayesClassifier
} // namespace iText.Classifier.NaiveBayes
