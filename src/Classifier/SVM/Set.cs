/*
 * Ordered list of instances labeled with one of two class fields, which BinarySVM and the kernels
 * address by position. BinaryClassField maps ClassField1 to +1 and any other label to -1.
 * addInstance rejects labels that are neither field with a ClassifierException, and the indexer
 * throws IndexOutOfRangeException outside 0 to Length-1.
 */
using System;
using System.Collections;
using iText.Classifier.SVM;

namespace iText.Classifier.SVM
{
	[Serializable]
	public class Set
	{
		private ArrayList dataset = new ArrayList();

		private string classField1 = null;
		private string classField2 = null;

		public Set(string cf1,string cf2)
		{
			classField1 = cf1;
			classField2 = cf2;
		}

		public int Length
		{
			get
			{
				return dataset.Count;
			}
		}

		public string ClassField1
		{
			get
			{
				return classField1;
			}
		}

		public string ClassField2
		{
			get
			{
				return classField2;
			}
		}

		public int BinaryClassField(int index)
		{      
			if (this[index].ClassField == ClassField1)
				return 1;
			else return -1;
		}

		public void addInstance(Instance inst)
		{
			if(inst.ClassField == classField1 || inst.ClassField == classField2)
			{
				dataset.Add(inst);
			}
			else throw new ClassifierException("Instance with wrong classField could not be added.");
		}


		public Instance this[int index]
		{
			get
			{
				if((index >= 0) && (index < dataset.Count))
					return (Instance)dataset[index];
				else 
					throw new System.IndexOutOfRangeException("Instance with index " + index + " not existing");
			}
		}
	}
}
