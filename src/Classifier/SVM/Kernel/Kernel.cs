/*
 * Base kernel: subclasses supply the instance form, and the position form looks both instances up
 * in the Set and delegates to it.
 */
using System;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel
{
    /// <summary>
    /// A general Kernel Function
    /// </summary>
	[Serializable]
	public abstract class Kernel : IKernel
	{
        public abstract double evaluate(Instance ex1,Instance ex2);

        public double evaluate(Set theSet,int index1,int index2)
		{
			return evaluate(theSet[index1],theSet[index2]);
		}
	}
}
