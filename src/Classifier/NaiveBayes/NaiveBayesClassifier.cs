/*
 * Multinomial naive Bayes classifier over document feature vectors. train fills smoothed log word
 * probabilities and category priors from the documents of each category. classify adds each
 * category's log prior to the dot product of the document vector with that category's log
 * probabilities. The static sumFeatures helper is shared with the complement variant. The learned
 * tables, word count, categories, index and state are serialized, so a restored instance
 * classifies without retraining. Progress subscribers are not serialized.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

using iText.Knowledge;
using log4net;

namespace iText.Classifier.NaiveBayes {
	[Serializable]
	public class NaiveBayesClassifier : IMultiClassClassifier, ISerializable 
	{
	  [NonSerialized] 
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
	  private ClassifierState state =ClassifierState.UnTrained;
	  private Categories categories = null;
	  private Index index = null;
	  private int numWords = 0;
	  private ProgressHandler progress = null;
	  private double[,] probWordInCategory;
	  private double[] probOfCategory;

	  public NaiveBayesClassifier(Index index) 
	  {
		  this.index = index;
	  }

		protected NaiveBayesClassifier(SerializationInfo info, StreamingContext context) {
			probWordInCategory = (double[,])info.GetValue("probWordInCategory",typeof(double[,]));
			probOfCategory = (double[])info.GetValue("probOfCategory",typeof(double[]));
			numWords = info.GetInt32("numWords");
			categories =(Categories) info.GetValue("categories",typeof(Categories));
			index = (Index)info.GetValue("index",typeof(Index));
			state = (ClassifierState)info.GetValue("state",typeof(ClassifierState));
		}

		/// <summary>
		/// Multinomial model with Laplace smoothing: the log probability of each word in each
		/// category, and each category's share of all documents.
		/// </summary>
		public void train(Categories categories) 
		{
			this.categories = categories;
			numWords = index.Count;
			double[] totals = new double[categories.Count];
			// sumFeatures fills totals in place, so it must be allocated with one zeroed slot per
			// category before the call.
			double[,] sums = sumFeatures(categories, numWords, totals);
			probWordInCategory = new double[categories.Count,numWords];
			probOfCategory = new double[categories.Count];
			for (int i=0;i<categories.Count;i++) 
			{
				for (int j=0;j<numWords;j++) 
				{
					// Example: numWords 4, a word summing to 2 in a category whose total is 10
					// gives log(3/14), about -1.54; an unseen word still gets log(1/14) instead of
					// negative infinity.
					probWordInCategory[i,j] = Math.Log((1+sums[i,j])/(numWords+totals[i]));
				}
				// Example: 3 of 12 documents gives a prior of 0.25; classify takes its log, about
				// -1.39. A category with no documents gets prior 0, whose log is negative
				// infinity.
				probOfCategory[i] = (double)categories[i].Documents.Count/categories.DocumentCount;
				OnProgressChange(100.0*(i+1)/categories.Count);
			}
			state = ClassifierState.Trained;
		}

		/// <summary>
		/// Returns the category with the highest log prior plus word fit; on a tie the earlier one.
		/// </summary>
		public Category classify(Document document) 
		{
			if (document==null)
				throw new ArgumentNullException();
			if (this.State != ClassifierState.Trained)
				throw new ClassifierException("Need to train classifier first!");

			int best = 0;
			double[] score = new double[categories.Count];
			for (int i=0;i<categories.Count;i++) 
			{
				score[i] = Math.Log(probOfCategory[i]) + computeWordCategoryFit(document.Vector, i);
				if (score[i]>score[best]) 
				{
					best = i;
				}
			}
			return categories[best];
		}

		/// <summary>
		/// Sums each of the first numWords features over each category's documents, laid out as
		/// [category, word]; totals receives each category's sum over all features.
		/// </summary>
		internal static double[,] sumFeatures(Categories categories, int numWords, double[] totals) 
		{
			double[,] sums = new double[categories.Count,numWords];
			for (int i=0;i<categories.Count;i++) 
			{
				// Sums and totals accumulate with +=, so each document's features add on top of
				// those before it.
				foreach (Document doc in categories[i].Documents) 
				{
					for (int j=0;j<numWords;j++) 
					{
						double val = doc.Vector[j];
						sums[i,j] += val;
						totals[i] += val;
					}
				}
			}
			return sums;
		}
	
	  // Internal helper function: Computes a score describing how well the
	  // feature vector fits the category
      private double computeWordCategoryFit(FeatureVector fv, int categoryIndex) 
	  {
		double weight = 0.0;
		// Term frequency times log probability summed over all words: the log likelihood of the
		// vector under the category, apart from the constant multinomial coefficient.
		for (int i=0; i < numWords; i++) {
			double tf = fv[i];
			weight += tf * probWordInCategory[categoryIndex,i];
		}
		return weight;  
	  }

	  public ClassifierState State 
	  {
		get
		  {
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
		// Lists each category's prior and document count, then the sum of the priors; it reads the
		// trained fields.
		StringBuilder result = new StringBuilder("Naive Bayes Classifier:\n");
		double totalProb = 0.0;
		for(int i = 0; i < categories.Count; i++) 
		{
			result.Append(categories[i].Name + " Probability : " + probOfCategory[i] + " Documents " + categories[i].Documents.Count + "\n");
			totalProb += probOfCategory[i];
		} 

		result.Append("Total Probability is : " + totalProb);
		return result.ToString();
	  }

	  /// <summary>
	  /// Keys must match those read by the protected constructor.
	  /// </summary>
	  public void GetObjectData(SerializationInfo info ,StreamingContext context) {
			info.AddValue("probWordInCategory",probWordInCategory);
			info.AddValue("probOfCategory",probOfCategory);
			info.AddValue("numWords",numWords);
			info.AddValue("categories" ,categories);
			info.AddValue("state", state);
			info.AddValue("index",index);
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

	} // class NaiveBayesClassifier
} // namespace iText.Classifier.NaiveBayes
