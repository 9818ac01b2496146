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
	  /// <summary>
	  /// Indexed [category, word]. Row i belongs to categories[i].
	  /// </summary>
	  private double[,] probWordInCategory;
	  /// <summary>
	  /// Indexed in the same order as categories.
	  /// </summary>
	  private double[] probOfCategory;

	  public NaiveBayesClassifier(Index index) 
	  {
		  this.index = index;
	  }

		/// <summary>
		/// Restores the fields written by GetObjectData. Progress subscribers are not restored.
		/// </summary>
		protected NaiveBayesClassifier(SerializationInfo info, StreamingContext context) {
			probWordInCategory = (double[,])info.GetValue("probWordInCategory",typeof(double[,]));
			probOfCategory = (double[])info.GetValue("probOfCategory",typeof(double[]));
			numWords = info.GetInt32("numWords");
			categories =(Categories) info.GetValue("categories",typeof(Categories));
			index = (Index)info.GetValue("index",typeof(Index));
			state = (ClassifierState)info.GetValue("state",typeof(ClassifierState));
		}
	
	  // Internal helper function: Computes a score describing how well the
	  // feature vector fits the category
      private double computeWordCategoryFit(FeatureVector fv, int categoryIndex) 
	  {
		double weight = 0.0;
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

	  /// <summary>
	  /// Lists each category's prior and document count, then their total, as a quick check that
	  /// the priors add up to about 1. Fails if categories or probOfCategory is null.
	  /// </summary>
	  public override String ToString() 
	  {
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
	  /// The keys must match the ones read back in the deserialization constructor.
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

	} // class NaiveBaysClassifier
} // namespace iText.Classifier.NaiveBayes
