/*
 * Trains a two-class soft-margin support vector machine with an SMO-style solver that tracks two
 * thresholds, Bhigh and Blow. Instances are added with addInstance, C may be set, then
 * BuildClassifier optimizes the alphas; classify returns a signed decision value, positive for
 * ClassField1. During training, alpha, the cached F values in errors and six index dictionaries
 * describe every example. examineExample finds a partner for an example that breaks optimality,
 * takeStep moves the pair of alphas, and place re-files each moved example. Only the support
 * vectors, alphas, threshold, set and kernel are serialized, so a restored object can classify but
 * not continue training.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using iText.Classifier;
using iText.Classifier.SVM.Kernel;
using log4net;

namespace iText.Classifier.SVM {
    /// <summary>
    /// A binary SVM classifier, that is a separator of only two categories/classes,
    /// forming a part of a multi class SVM classifer.
    /// </summary>
    [Serializable]
    public class BinarySVM: ISerializable {
        /* members */
		[NonSerialized] private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Linear kernel behind a caching proxy; BuildClassifier(IKernel) can replace it.
        /// </summary>
        private IKernel knl = new KernelProxy(KernelProxy.KernelType.Linear);
        /// <summary>
        /// One multiplier per instance, by position in dataSet, kept within [0, C].
        /// </summary>
        private double[] alpha;
        /// <summary>
        /// Cached F of each example: the decision value without threshold minus its label (+1 or
        /// -1).
        /// </summary>
        private double[] errors;
        /// <summary>
        /// Zero means BuildClassifier derives C from the kernel diagonal.
        /// </summary>
        private double c = 0.0;
        private double threshold;
        /// <summary>
        /// Bhigh is the smallest F over the up sets and Blow the largest over the low sets; the
        /// solution counts as optimal once Blow is no more than Bhigh + 2*tolerance.
        /// </summary>
        private double Bhigh, Blow;
        private double tolerance = 0.001;
        private double epsilon = 0.001;

        private double init_random = double.NegativeInfinity;
        /// <summary>
        /// Examples where Bhigh and Blow were last attained; they serve as partners in
        /// examineExample.
        /// </summary>
        private int iUp, iLow;
        private Set dataSet = null;
        /// <summary>
        /// Dictionaries used as sets (values null), filled by place: positive at alpha 0 in
        /// indexUpperSet, negative at C in upperBoundSet, positive at C in indexLowerSet, negative
        /// at 0 in lowerBoundSet, and 0 &lt; alpha &lt; C in supportNonBoundSet. The up sets are
        /// supportNonBoundSet, indexUpperSet and upperBoundSet; the low sets are
        /// supportNonBoundSet, indexLowerSet and lowerBoundSet.
        /// </summary>
        private IDictionary upperBoundSet = null;
        private IDictionary lowerBoundSet = null;
        private IDictionary supportNonBoundSet = null;
        private IDictionary indexUpperSet = null;
        private IDictionary indexLowerSet = null;
        /// <summary>
        /// Examples with alpha &gt; 0; classify sums over these keys only.
        /// </summary>
        private IDictionary supportVectorSet = null;

        public BinarySVM(string classField1, string classField2) 
	    {
            // The labels must differ, because Set.BinaryClassField maps ClassField1 to +1 and
            // every other label to -1; string == compares values.
            if (classField1 == null || classField2 == null || classField1 == classField2 ) 
		    {
			    throw new System.ArgumentException("Could not create BinarySVM with classFields : " 
				    + classField1 + ", " + classField2);
		    }
            dataSet = new Set(classField1, classField2);
        }
        
        /// <summary>
        /// Restores only what classify and ToString read; C, errors and the other index sets are
        /// not restored.
        /// </summary>
        protected BinarySVM(	SerializationInfo info, 
			        StreamingContext context) {
             
			this.supportVectorSet = (IDictionary)info.GetValue("sv", typeof(IDictionary));
			this.alpha = (double[])info.GetValue("alphas",typeof(double[]));
			this.threshold = info.GetDouble("b");
			this.dataSet =(Set)info.GetValue("set" , typeof(Set));
			this.knl =(IKernel) info.GetValue("krn",typeof(IKernel));
		}

        public string ClassField1 
	    {
            get 
		    {
                return dataSet.ClassField1;
            }
        }
        
        public string ClassField2 
	    {
            get 
		    {
                return dataSet.ClassField2;
            }
        }
        
        public double C 
	    {
            get 
		    {
                return (this.c);
            }
            set 
		    {
                this.c = value;
            }
        }
        
        public void addInstance(Instance inst) 
	    {
            // A null or foreign instance is logged and dropped, not added, so Set.addInstance
            // never sees a wrong label from here.
            if (inst != null && (inst.ClassField == dataSet.ClassField1 || inst.ClassField == dataSet.ClassField2)) 
		    {
                dataSet.addInstance(inst);
            } 
		    else 
		    {
			    log.Error("Could not add instance to BinarySet. instance == null or classfield does not correspond to Set");
		    }
        } // method add Instance
        
        /// <summary>
        /// Decision value: sum over support vectors of alpha_i * y_i * K(x, x_i), minus threshold.
        /// Needs BuildClassifier or deserialization first.
        /// </summary>
        public double classify(Instance inst) 
	    {
            double sum = 0.0;
            
            foreach(int i in supportVectorSet.Keys) 
		    {
                sum += alpha[i] * dataSet.BinaryClassField(i) * knl.evaluate(inst,dataSet[i]);
            }
            return sum - threshold;
        } // method classify
        
        /// <summary>
        /// The same sum for training example i, using the position form of the kernel so that
        /// KernelProxy can cache it.
        /// </summary>
        private double classify(int i) 
	    {
            double sum = 0.0;
            
            foreach(int j in supportVectorSet.Keys) 
		    {
                sum += alpha[j] * dataSet.BinaryClassField(j) * knl.evaluate(dataSet,j,i);
            }
            return sum - threshold;
        }

        public Set Set 
	    {
            set 
		    {
                // A replacement is accepted only when both class fields match; alphas are stored
                // by position, so a new set calls for BuildClassifier again.
                if (value.ClassField1 == ClassField1 && value.ClassField2 == ClassField2) 
			    {
                    dataSet = value;
                } 
			    else 
			    {
				    log.Error("The new Set doesn't match the current ClassFields");
			    }
            }
        }

        /// <summary>
        /// Returns 1 when a pair step changed the alphas, 0 otherwise. A non-bound example's F
        /// comes from the cache; any other example's F is computed here and may tighten Bhigh or
        /// Blow.
        /// </summary>
        private int examineExample(int i2) 
        {
            // compute a takeStep from i2
            double y2, F2;
            int i1 = -1;
            y2=dataSet.BinaryClassField(i2);
			if(supportNonBoundSet.Contains(i2)) 
					F2 = errors[i2];
				  else 
				  {
						// Threshold is 0 while BuildClassifier runs, so adding it back leaves F =
						// sum - y2.
						F2 = classify(i2) + threshold - y2;
						errors[i2] = F2;
						if ((indexUpperSet.Contains(i2) || upperBoundSet.Contains(i2)) && F2<Bhigh) 
						{
							Bhigh = F2;
							iUp = i2;
						} 
						else if ((indexLowerSet.Contains(i2) || lowerBoundSet.Contains(i2)) && F2>Blow) 
						{
							Blow = F2;
							iLow = i2;
						}
                   }
                   bool result = true;
				  // An up-set example breaks optimality when Blow exceeds F2 by more than
				  // 2*tolerance. Example: tolerance 0.001, Blow 0.5, F2 0.2 gives 0.3 > 0.002, so
				  // the partner is iLow.
				  if(supportNonBoundSet.Contains(i2) || indexUpperSet.Contains(i2) || upperBoundSet.Contains(i2)) 
				  {
					if ( Blow - F2> 2*tolerance ) 
					{
						result = false;
						i1 = iLow;
					}
				  }
				  if (supportNonBoundSet.Contains(i2) || indexLowerSet.Contains(i2) || lowerBoundSet.Contains(i2)) 
				  {
					if ( F2-Bhigh > 2*tolerance ) 
					{
						result = false;
						i1 = iUp;
					}
				  }
				  if (result) return 0;
				  // A non-bound example sits in both families; the partner chosen is the one with
				  // the larger gap.
				  if (supportNonBoundSet.Contains(i2)) 
				  {
					if ( Blow - F2 > F2 -Bhigh ) 
					{
						i1 = iLow;
					}
					else 
					{
						i1 = iUp;
					}
				  }
				  if ( ! takeStep(i1,i2,F2) ) return 0;
				  return 1;
        }

		/// <summary>
		/// Joint step for the pair (i1, i2), F2 being the F of i2: moves both alphas to the optimum
		/// along their constraint line within [L, H], then updates the cached F values, the sets
		/// and Bhigh/Blow. Returns false when the alphas did not move.
		/// </summary>
		private bool takeStep(int i1, int i2, double F2) 
		{
			if (i1 == i2) return false;
			double alph1 = alpha[i1], alph2 = alpha[i2], F1 = errors[i1];
			int y1 = dataSet.BinaryClassField(i1), y2 = dataSet.BinaryClassField(i2);
			int s = y1*y2;
			double L, H;
			// L and H bound the new alpha2 so that both alphas stay in [0, C] while y1*alpha1 +
			// y2*alpha2 stays fixed. Example with opposite labels: C 1, alph1 0.3, alph2 0.5 gives
			// L 0.2 and H 1.
			if (s < 0) 
			{
				L = Math.Max(0, alph2-alph1);
				H = Math.Min(C, C+alph2-alph1);
			} 
			else 
			{
				L = Math.Max(0, alph2+alph1-C);
				H = Math.Min(C, alph2+alph1);
			}
			if (L == H) return false;
			double k11 = knl.evaluate(dataSet,i1,i1);
			double k12 = knl.evaluate(dataSet,i1,i2);
			double k22 = knl.evaluate(dataSet,i2,i2);
			// eta equals minus the squared feature-space distance of the two examples, so it is at
			// most 0; when it is 0 the objective is flat or linear along the line and the better
			// end is chosen below.
			double eta = 2*k12-k11-k22;
			double a2;
			if (eta < 0) 
			{
				// Unconstrained optimum along the line, then clipped to [L, H].
				a2 = alph2 - y2*(F1-F2)/eta;
				if (a2 < L) a2 = L;
				else if (a2 > H) a2 = H;
			} 
			else 
			{
				// The objective (to be minimised) at both ends of the line.
				double f1 = y1*F1 - alph1*k11 - s*alph2*k12;
				double f2 = y2*F2 - s*alph1*k12 - alph2*k22;
				double L1 = alph1 + s*(alph2-L);
				double H1 = alph1 + s*(alph2-H);
				double Lobj = L1*f1 + L*f2 + 0.5*L1*L1*k11 + 0.5*L*L*k22 + s*L*L1*k12;
				double Hobj = H1*f1 + H*f2 + 0.5*H1*H1*k11 + 0.5*H*H*k22 + s*H*H1*k12;
				if (Lobj < Hobj-epsilon) a2 = L;
				else if (Lobj > Hobj+epsilon) a2 = H;
				else a2 = alph2;
			}
			// Relative stop test. Example: epsilon 0.001, alph2 0.5002, a2 0.5 gives a change of
			// 0.0002 < 0.001 * 1.0012, so no step.
			if (Math.Abs(a2-alph2) < epsilon*(a2+alph2+epsilon)) return false;
			// Keeps y1*a1 + y2*a2 equal to its old value.
			double a1 = alph1 + s*(alph2-a2);
			// Round-off next to a bound is put on the bound, so that the sets stay exact.
			if (a1 < 1e-8*C) a1 = 0;
			else if (a1 > C-1e-8*C) a1 = C;
			if (a2 < 1e-8*C) a2 = 0;
			else if (a2 > C-1e-8*C) a2 = C;
			alpha[i1] = a1;
			alpha[i2] = a2;

			// Each F moves by d1*K(i1, x) + d2*K(i2, x) when the two alphas change.
			double d1 = y1*(a1-alph1), d2 = y2*(a2-alph2);
			// Bhigh and Blow are rebuilt from the non-bound examples, then place adds i1 and i2;
			// bound examples get their F recomputed when examineExample next visits them.
			Bhigh = double.MaxValue;
			Blow = -double.MaxValue;
			foreach (int i in supportNonBoundSet.Keys) 
			{
				if (i == i1 || i == i2) continue;
				errors[i] += d1*knl.evaluate(dataSet,i1,i) + d2*knl.evaluate(dataSet,i2,i);
				if (errors[i] < Bhigh) { Bhigh = errors[i]; iUp = i; }
				if (errors[i] > Blow) { Blow = errors[i]; iLow = i; }
			}
			// The pair's F values are updated from the values held before the step.
			errors[i1] = F1 + d1*k11 + d2*k12;
			errors[i2] = F2 + d1*k12 + d2*k22;
			place(i1);
			place(i2);
			return true;
		}

		/// <summary>
		/// Moves example i into the sets that its alpha and label call for, and lets its F
		/// tighten Bhigh (up sets) or Blow (low sets).
		/// </summary>
		private void place(int i) 
		{
			// Removing from every set first keeps each example in exactly one of the five
			// partition sets.
			supportNonBoundSet.Remove(i);
			indexUpperSet.Remove(i);
			upperBoundSet.Remove(i);
			indexLowerSet.Remove(i);
			lowerBoundSet.Remove(i);
			supportVectorSet.Remove(i);
			bool positive = dataSet.BinaryClassField(i) == 1;
			IDictionary target;
			if (alpha[i] > 0 && alpha[i] < C) target = supportNonBoundSet;
			else if (alpha[i] <= 0) target = positive ? indexUpperSet : lowerBoundSet;
			else target = positive ? indexLowerSet : upperBoundSet;
			target.Add(i, null);
			if (alpha[i] > 0) supportVectorSet.Add(i, null);
			// Up-set members may lower Bhigh and low-set members may raise Blow; a non-bound
			// example may do both.
			if (target != indexLowerSet && target != lowerBoundSet && errors[i] < Bhigh) 
			{
				Bhigh = errors[i];
				iUp = i;
			}
			if (target != indexUpperSet && target != upperBoundSet && errors[i] > Blow) 
			{
				Blow = errors[i];
				iLow = i;
			}
		}

        /// <summary>
        /// A null kernel keeps the current one.
        /// </summary>
        public void BuildClassifier(IKernel kernel) 
	    {
            if(kernel != null) 
		    {
                knl = kernel;
            }
            BuildClassifier();
        }

        public void BuildClassifier() 
	    {
			int datasetLength = dataSet.Length;
			// With all alphas 0, F = -y, so the first positive example starts at F -1 (Bhigh) and
			// the first negative at F +1 (Blow).
			Bhigh = -1;
			Blow = 1;
			threshold = 0;
			// Default C is the number of examples divided by the summed K(i, i). Example: 4
			// examples with K(i, i) 2 each give 8, so C is 0.5. C then stays nonzero, so later
			// builds reuse it.
			if (C==0) { // C non calcolato
				for (int i=0; i<datasetLength;++i) {
					C+=knl.evaluate(dataSet,i,i);
				}
				C = datasetLength/C;
			}
			alpha=new double[datasetLength];
			iLow = -1;
			iUp = -1;
			// Requires at least one example of each label; otherwise one index stays -1 when
			// errors is set below.
			for (int i=0; i<datasetLength;++i) 
			{
				if (dataSet.BinaryClassField(i) == 1) 
				{
					iUp = i;
				}
				if (dataSet.BinaryClassField(i) == -1) 
				{
					iLow = i;
				}
				if (iLow>-1 && iUp>-1) 
				{
					break;
				}
			}
			// All other F values start at 0 and are computed when examineExample first visits
			// them, as none is non-bound yet.
			errors = new double[datasetLength];
			errors[iLow]= 1;
			errors[iUp]= -1;
			supportNonBoundSet = new Hashtable();
			indexUpperSet = new Hashtable();
			upperBoundSet = new Hashtable();
			indexLowerSet = new Hashtable();
			lowerBoundSet = new Hashtable();
			supportVectorSet = new Hashtable();
			// With every alpha 0, place would file positives in indexUpperSet and negatives in
			// lowerBoundSet; this matches it.
			for (int i=0; i<datasetLength;++i) 
			{
				if (dataSet.BinaryClassField(i) == 1) 
				{
					indexUpperSet.Add(i,null);
				} 
				else 
				{
					lowerBoundSet.Add(i,null);
				}
			}

			int nTakeStep = 0;
			bool examineAll = true;

			// Alternates a pass over all examples with repeated passes over non-bound examples;
			// when a non-bound pass makes no step, another full pass follows, and a full pass with
			// no step ends training.
			while( nTakeStep > 0 || examineAll) 
			{
				nTakeStep=0;
				if (examineAll) 
				{
					for (int i=0; i<datasetLength;++i) 
					{
						nTakeStep+= examineExample(i);
					}
				} 
				else 
				{
					for (int i=0; i<datasetLength;++i) 
					{
						if (supportNonBoundSet.Contains(i) )
						{
							nTakeStep += examineExample(i);
							// Once the gap closes within 2*tolerance the pass stops and nTakeStep
							// is zeroed, which triggers a full pass.
							if (Bhigh > Blow -2*tolerance) 
							{
								nTakeStep=0;
								break;
							}
						}
					}
				}
				if (examineAll) {
					examineAll=false;
				} 
				else if (nTakeStep==0) {
					examineAll=true;
				}
			}
			// Example: Bhigh -0.2 and Blow -0.198 give a threshold of -0.199.
			threshold = (Blow+Bhigh)/2.0;
		} // method BuildClassifier


		/// <summary>
		/// Fraction of training examples whose decision sign differs from their label.
		/// </summary>
		private double errorRate() {
			int right=0, wrong=0;
			for (int i=0; i<dataSet.Length;++i) {
				if ((this.classify(i)>0) != (dataSet.BinaryClassField(i)>0)) {
					wrong++;
				} else {
					right++;
				}
			}
			return wrong/(double)(wrong+right);
		}

		/// <summary>
		/// Prints training diagnostics to the console: the sum of alpha*label, three per-example
		/// condition tests, the dual objective (sum of alphas minus half the double sum of
		/// alpha_p*alpha_q*y_p*y_q*K), negative alphas, the training error rate, and the counts of
		/// non-bound and bound support vectors.
		/// </summary>
		private void checkKKT() 
		{
			double sum = 0;
			for (int i=0; i<dataSet.Length; i++) 
			{
				sum+=alpha[i]*dataSet.BinaryClassField(i);
			} 
			Console.WriteLine("Alpha sum : " + sum);
			for (int i=0; i<dataSet.Length; i++) 
			{
				double fx = this.classify(dataSet[i]);
				if (alpha[i]==0 && alpha[i]*fx < 1) 
					Console.WriteLine("KKT condition 1 violated: "+alpha[i]*fx);
				if (alpha[i]>0 && alpha[i]<C && alpha[i]*fx != 1)
					Console.WriteLine("KKT condition 2 violated: "+alpha[i]*fx);
				if (alpha[i]==C && alpha[i]*fx > 1)
					Console.WriteLine("KKT condition 3 violated: "+alpha[i]*fx);
			}
			double sum_alpha = 0.0;
			for (int i=0; i<dataSet.Length; i++) {
				sum_alpha +=alpha[i];
			}
			double sum_constrains = 0.0;
			for (int p=0; p< dataSet.Length; p++) {
				for (int q = 0; q < dataSet.Length; q++) {
					sum_constrains += alpha[p]*alpha[q]*dataSet.BinaryClassField(p)*dataSet.BinaryClassField(q)*knl.evaluate(dataSet, p, q);
				}
			}
			Console.WriteLine("Objective function="+(sum_alpha-sum_constrains/2));
			for(int i=0;i<dataSet.Length;i++) {
				if(alpha[i]<0) {
					Console.WriteLine("alph["+i+"]="+alpha[i]+" < 0");
				}
			}
			sum = 0.0;
			for (int p=0; p< dataSet.Length; p++) {
				sum += alpha[p]*dataSet.BinaryClassField(p);
			}
			Console.WriteLine("s="+sum);
			Console.WriteLine("error_rate="+errorRate());
			int nonbound = 0;
			int boundsupport = 0;
			for (int p=0; p< dataSet.Length; p++) {
				if (alpha[p]>0) {
					if (alpha[p]<C) nonbound++;
					else boundsupport++;
				}
			}
			Console.WriteLine("non_bound="+nonbound);
			Console.WriteLine("bound_support="+boundsupport);
			
		} // method checkKKT

		/// <summary>
		/// Writes the decision function one support-vector term per line, then the threshold, and
		/// cache statistics when the kernel is a KernelProxy.
		/// </summary>
		public override String ToString()
	    {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach(int i in supportVectorSet.Keys)
		    {
		        sb.Append(dataSet.BinaryClassField(i) + " * " + alpha[i] + " * K(X,X"+ i + ")\n");
            }
			sb.Append("- " + threshold.ToString() + "\n");
			sb.Append("Number of support vectors: " + supportVectorSet.Count + "\n");
			if(knl is KernelProxy)
			{
				sb.Append("Cache hits: + " + ((KernelProxy) knl).CacheHit +"\n");
				sb.Append("Total hits: + " + ((KernelProxy) knl).TotalHit +"\n");
				sb.Append("Hit ratio: + " + ((KernelProxy) knl).HitRatio +"\n");
			}

            return sb.ToString();
        }

		/// <summary>
		/// Keys must match those read by the protected constructor.
		/// </summary>
		public void GetObjectData( SerializationInfo info , StreamingContext context) {

			info.AddValue("sv", supportVectorSet);
			info.AddValue("alphas", alpha);
			info.AddValue("b", threshold);
			info.AddValue("set", dataSet);
			info.AddValue("krn", knl);

		}
	
	} // class BinarySVM
} // namespace iText.Classifier.SVM
