/*
 * Kernel contract: one value for two instances, or for two positions in a Set.
 */
using iText.Classifier.SVM;

namespace iText.Classifier.SVM.Kernel 
{
	public interface IKernel {
		double evaluate(Instance ex1,Instance ex2);
		double evaluate(Set theSet,int index1,int index2);
	}
}
