/*
 * Wraps a kernel and caches its position-based values in a two-level table keyed by the smaller
 * index, then the larger, so K(i,j) and K(j,i) share one entry. Cache entries belong to positions,
 * not instances, so the cache must be purged before the proxy serves another set; MultiClassSVM
 * purges after each pair. Instance-based calls skip the cache and the counters.
 */
using System;
using System.Collections;

namespace iText.Classifier.SVM.Kernel
{
	[Serializable]
	public class KernelProxy : IKernel 
	{
		public enum KernelType  {Linear,Poly,Gauss};
		
		public KernelProxy() : this(KernelType.Linear) 
		{
		}
	
		private Kernel realKernel = null;
		/// <summary>
		/// Outer key index1 maps to a Hashtable from index2 to the kernel value.
		/// </summary>
		private Hashtable kernelCache = new Hashtable(500,0.1f);
		private int cacheHit = 0;
		private int totalHit = 0;
		
		public KernelProxy(Kernel kernel) 
		{
			this.realKernel = kernel;        
		}
		/// <summary>
		/// Any unlisted type falls back to the polynomial kernel.
		/// </summary>
		public KernelProxy(KernelType type) {	
			switch(type) {
				case KernelType.Linear:
						realKernel = new LinearKernel();
						break;
				case KernelType.Poly:
						realKernel = new PolyKernel();
						break;
				case KernelType.Gauss:
						realKernel = new GaussKernel();
						break;
				default:
						realKernel = new PolyKernel();
						break;
			}
		}

		public int CacheHit
		{
			get { return cacheHit; }
		}
		
		public int TotalHit
		{
			get { return totalHit; }
		}
		
		public double HitRatio
		{
			// Floating-point division, so with no lookups yet the ratio is NaN instead of an
			// exception.
			get { return (double)cacheHit/totalHit; }
		}
		
		/// <summary>
		/// Clears each inner table, then the outer one.
		/// </summary>
		public void PurgeCache()
		{
			System.Collections.IEnumerator enumer = kernelCache.GetEnumerator();
			while(enumer.MoveNext())
			{
				((Hashtable)((DictionaryEntry)enumer.Current).Value).Clear();
			}
			kernelCache.Clear();
		}

		public double evaluate(Instance ex1,Instance ex2)
		{
			return realKernel.evaluate(ex1,ex2);
		}
       
		public double evaluate(Set theSet,int index1,int index2)
		{
			double kernelValue = 0;

			totalHit++;
            
			// Example: evaluate(set, 5, 2) reads and stores under [2][5], the same entry as
			// evaluate(set, 2, 5).
			if(index2 < index1)
			{
				int dummy = index1;
				index1 = index2;
				index2 = dummy;
			}
            
			if(kernelCache.Contains(index1))
			{
				Hashtable subHash = (Hashtable)kernelCache[index1];
				
				if(subHash.Contains(index2))
				{
					kernelValue = (double)subHash[index2];
					cacheHit++;
				}
				else
				{
					kernelValue = realKernel.evaluate(theSet,index1,index2);
					subHash.Add(index2,kernelValue);
				}
			}
			else
			{
				Hashtable subHash = new Hashtable();
				kernelCache.Add(index1,subHash);
				kernelValue = realKernel.evaluate(theSet,index1,index2);
				subHash.Add(index2,kernelValue);
			}
			return kernelValue;
		} // method Evaluate
	} // class KernelProxy
} // namespace iText.Classifier.SVM.Kernel
