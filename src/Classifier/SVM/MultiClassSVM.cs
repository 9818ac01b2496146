/*
 * One-against-one multi-class SVM. train builds a BinarySVM for each pair of categories that both
 * have documents, using a linear kernel behind a caching proxy and this object's C. classify lets
 * every pair vote for its winner, weighted by the squared decision value. Pairs whose labels are
 * already in binarySets are skipped, so training again with more categories adds only the missing
 * pairs. Categories are loaded on demand before their pairs are built. Binary machines, categories
 * and state are serialized; C and progress subscribers are not.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using iText;
using iText.Classifier;
using iText.Classifier.SVM;
using iText.Classifier.SVM.Kernel;
using iText.Knowledge;
using log4net;

namespace iText.Classifier.SVM {
	/// <summary>
	/// This class implements a an extenstion of Support Vector Machines
	/// into multi class SVM. which means that a combination of N binary SVM
	/// is utilized in order to solve a Multi ClassSVM problem.
	/// </summary>
	[Serializable]
	public class MultiClassSVM: IMultiClassClassifier, ISerializable
	{
	  private static readonly ILog log = LogManager.GetLogger(typeof(MultiClassSVM));

		/* members */
		private ProgressHandler progress = null;

	  private ClassifierState state = ClassifierState.UnTrained;

	  // Set of binary SVMs, one for each pair of categories
	  private IList binarySets = null;
	  private Categories categories = null; // set of Categories

		/// <summary>
		/// Copied into each new BinarySVM; 0 would make it derive its own C.
		/// </summary>
		private double SVMC = 5;
		private double SVMGamma = 0.005;

		/* Properties */

		public double C
		{
			get
			{
				return SVMC;
			}
			set
			{
				SVMC = value;
			}
		}
		
		public double Gamma
		{
			get
			{
				return SVMGamma;
			}
			set
			{
				SVMGamma = value;
			}
		}

		/* functions definitions */
	  public MultiClassSVM() 
	  {
		log.Debug("Creating MultiClassSVM ...");

		binarySets = new ArrayList();
	  } // Constructor


		protected MultiClassSVM(	SerializationInfo info, StreamingContext context) {
			this.binarySets = (IList)info.GetValue("binarysets",typeof(IList));
			this.categories =(Categories) info.GetValue("categories" ,typeof(Categories));
			state = (ClassifierState)info.GetValue("state",typeof( ClassifierState));
		}

	  /// <summary>
	  /// Matches a pair in either order, comparing IDs by string value.
	  /// </summary>
	  private bool exists(string ID1, string ID2) 
	  {
		bool exists=false;
		foreach(BinarySVM bs in binarySets) {
			exists = (bs.ClassField1==ID1 && bs.ClassField2==ID2) || ( bs.ClassField1==ID2 && bs.ClassField2==ID1); 
			if (exists) break;
		}
		return exists;
	  }

	  // build the classifier, utilizing and ++improving the previously
	  // computed SVMs
	  public void train(Categories categories) 
	  {
		this.categories = categories;
		OnProgressChange(0);
		if(categories.Count > 1)
		{
			// Example: 4 categories give 4*3/2 = 6 pairs.
			int numClassifiers = categories.Count*(categories.Count-1)/2;
			int done = 0;
			for (int i=0;i<categories.Count-1;i++) 
			{
				for (int j=i+1;j<categories.Count;j++) 
				{
					// check if combination is already build
					if (!exists(categories[i].ID,categories[j].ID)) 
					{
						log.Debug("Building Combination : " + categories[i].Name + " : " + categories[j].Name);
						if(categories[i].NeedsLoad)
							categories[i].Load();
						
						if(categories[j].NeedsLoad)
							categories[j].Load();
						
						// A pair with an empty side is only logged and never enters binarySets.
						if((categories[i].Documents.Count > 0) && (categories[j].Documents.Count > 0))
						{
							// A new proxy per pair, because its cache is keyed by positions in
							// this pair's set.
							IKernel knl = new KernelProxy(new LinearKernel()); // isTypeOf Kernel implementing IKernel
							BinarySVM bs=new BinarySVM(categories[i].ID,categories[j].ID);
							foreach (Document d in categories[i].Documents) 
							{
								bs.addInstance(new Instance(d.Vector,categories[i].ID));
							} 
							foreach (Document d in categories[j].Documents) 
							{
								bs.addInstance(new Instance(d.Vector,categories[j].ID));
							} 

							bs.C = SVMC;
							bs.BuildClassifier(knl);
							
							// Frees the cached values; classify afterwards uses the instance form,
							// which does not use the cache.
							if(knl is KernelProxy)
								((KernelProxy)knl).PurgeCache();

							binarySets.Add(bs);
						}
						else 
						{
							log.Info("Skipping Combination " + categories[i].Name + ":" + categories[j].Name + " one of them is empty....");
						}
						// Reports the share finished including this pair; the final 100 is sent
						// after the loops.
						OnProgressChange( (double)(done+1) /numClassifiers *100 );
					}
					else 
					{
						log.Debug("No need to update SVM for " + categories[i].Name + ", " + categories[j].Name);
					}
					// Counts every pair visited, including existing and skipped ones, so progress
					// stays relative to all pairs.
					done++;
				}
			} 
		} // if data sets > 1
		else 
		{
			// With fewer than two categories nothing is trained and the state is left unchanged.
			throw new ClassifierException("Can only train with more than one category!");
		}
		state = ClassifierState.Trained;
		OnProgressChange(100);
	}

	  public Category classify(Document document) 
	  {
		// Votes are indexed by category position, not by ID.
		FeatureVector votes = new FeatureVector();
		double dist = 0.0;
		foreach (BinarySVM bs in binarySets) 
		{
			// The label is empty because BinarySVM.classify reads only the vector.
			double res = bs.classify(new Instance(document.Vector,""));
			string bestID = null;
			if (res>0) 
			{
				bestID = bs.ClassField1;
			} 
			else 
			{
				bestID = bs.ClassField2;
			}
			// Example: a decision value of -0.5 gives ClassField2 a vote of 0.25.
			res = System.Math.Abs(res);
			res *= res;
			dist+=res;
			for (int i=0;i<categories.Count;i++) 
			{
				if (bestID == categories[i].ID) 
				{
					votes[i]+=res;
					break;
				}
			}
		}
		int best = 0;
		for (int i=0;i<categories.Count;i++) 
		{
			// Scaling to a percentage of the summed squares does not change which category wins
			// when that sum is positive.
			votes[i]=votes[i]*(100.0/dist);
		}
		for (int i=0;i<categories.Count;i++) 
		{
			// Strict comparison keeps the earliest category on a tie.
			if (votes[i]>votes[best]) {best=i;}
		}
		return categories[best];
	  } // method classify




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

	  public void GetObjectData(  SerializationInfo info , StreamingContext context) {
			info.AddValue("binarysets", binarySets);
			info.AddValue("categories" , categories);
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
	} // class MultiClassSVM
} // namespace iText.Classifier.SVM
