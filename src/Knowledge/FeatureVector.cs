using System;
using System.Collections;
using System.Text;

namespace iText.Knowledge
{
    /// <summary>
    /// Vector class for 
    /// representation of documents
    /// should speak for itself
    /// </summary>
    [Serializable]
    public class FeatureVector
    {
        #region instance vars


        public FeatureVector()
            : this( 0 )
        {
        }

        /// <summary>
        /// hold the data 
        /// </summary>
        private Hashtable vector = null;
        /// <summary>
        /// the biggest index number
        /// save calculation effort
        /// </summary>
        private int maxIndex = 0;
        /// <summary>
        /// see memorized dotproduct below
        /// </summary>
        private bool needsUpdate = false;
        /// <summary>
        /// memorizing helper
        /// </summary>
        private double selfDotProd = 0f;

        #endregion
        #region constructors





        /// <summary>
        /// default constructor with number of initial
        /// capacity of dimensions
        /// </summary>
        /// <param name="initialCapacity"></param>
        public FeatureVector( int initialCapacity )
        {
            // A load factor of 0.1 keeps the table very sparse.
            vector = new Hashtable( initialCapacity, 0.1f );
        }

        #endregion

        #region Properties

        /// <summary>
        /// dimension (number of attributes) of this feature vector
        /// </summary>
        public int Dimension
        {
            // Dimension is maxIndex + 1, so an empty vector still reports 1.
            get
            {
                return maxIndex + 1;
            }
        }
        /// <summary>
        /// index-based direct access to each attribute within the vector
        /// </summary>
        public double this[ int index ]
        {
            get
            {
                return getDimension( index );
            }
            set
            {
                setDimension( index, value );
            }
        }

        /// <summary>
        /// Return the norm of the featureVector in Euklidean Space 
        /// </summary>
        public double EuklNorm
        {
            get
            {
                return calculateEuklNorm();
            }
        }

        #endregion
       

        #region Norm Calcs

        /// <summary>
        /// Euklidean norm
        /// </summary>
        private double calculateEuklNorm()
        {
            double x = 0;
            foreach ( int i in vector.Keys )
            {
                x += this[ i ] * this[ i ];
            }
            x = Math.Sqrt( x );
            return x;

        }

        /// <summary>
        /// Normalizes this vector (to length 1)
        /// </summary>
        /// <returns></returns>
        public FeatureVector Normalize()
        {
            double length = this.EuklNorm;
            if ( length != 0 )
            {
                // Missing dimensions read as 0 and are skipped, so no zero entries get written.
                for ( int i = 0; i < Dimension; i++ )
                {
                    double v = this[ i ];
                    if ( v != 0 )
                        this[ i ] = v / length;
                }
            }
            return this;
        }
        #endregion 

        #region index gets / sets

        /// <summary>
        /// sets the value of a certain dimension
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        private void setDimension( int index, double value )
        {
            // Any write resets the cached self dot product, so SelfDotProduct recomputes it on the
            // next call.
            needsUpdate = false;
            if ( vector.Contains( index ) )
            {
                // Zero values are never stored, so the hashtable holds only non-zero dimensions
                // and DotProduct and EuklNorm only visit those.
                if ( value != 0 )
                    vector[ index ] = value;
                else
                    vector.Remove( index );
            }
            else
            {
                if ( value != 0 )
                    vector.Add( index, value );
            }

            // maxIndex only grows, even when a value is removed, so Dimension may exceed the
            // highest stored index plus one.
            if ( index > maxIndex )
                maxIndex = index;

        }

        /// <summary>
        /// gets the value of a certain dimension
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private double getDimension( int index )
        {
            double ret = 0;
            if ( vector.Contains( index ) )
            {
                ret = (double)vector[ index ];
            }
            return ret;
        }
        #endregion

        #region helpers for mathematical operations


        /// <summary>
        /// multiply this vector by a scalar value
        /// </summary>
        /// <param name="scalar"></param>
        /// <param name="v1"></param>
        /// <returns></returns>
        public FeatureVector ScalarProduct( double scalar )
        {
            FeatureVector result = new FeatureVector();
            int index;
            double featureVal;
            foreach ( DictionaryEntry pair in vector )
            {

                index = (int)pair.Key;
                featureVal = (double)pair.Value;
                result[ index ] = scalar * featureVal;
            }
            return result;
        }

        
        /// <summary>
        /// this method calculates the dot product of
        /// two feature vectors
        /// It memorizes its solution as the self dot product
        /// of the second vector always stays the same
        /// </summary>
        /// <param name="v2"></param>
        /// <returns></returns>
        public double SelfDotProduct()
        {
            // needsUpdate true means the cache is valid; it is set false by every setDimension
            // call.
            if ( !needsUpdate )
            {
                selfDotProd = FeatureVector.DotProduct( this, this );
                needsUpdate = true;
            }
            return selfDotProd;
        }


        /// <summary>
        /// static dot product calculation
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static double DotProduct( FeatureVector v1, FeatureVector v2 )
        {

            double result = 0f;
            // Only keys of v1 are walked; keys missing from v2 add nothing, as they are zero
            // there.
            foreach ( int index in v1.vector.Keys )
            {

                if ( v2.vector.Contains( index ) )
                {

                    result = result + ( v1[ index ] * ( v2[ index ] ) );

                }
            }

            return result;
        }



        /// <summary>
        /// static method for adding two vectors
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static FeatureVector Add( FeatureVector v1, FeatureVector v2 )
        {
            FeatureVector vresult = new FeatureVector();
            // Walks every index below the larger dimension; zero sums are not stored by the
            // setter.
            for ( int i = 0; i < Math.Max( v1.Dimension, v2.Dimension ); i++ )
            {
                vresult[ i ] = v1[ i ] + v2[ i ];
            }
            return vresult;
        }


        /// <summary>
        /// static method for subtracting
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static FeatureVector Subtract( FeatureVector v1, FeatureVector v2 )
        {
            FeatureVector vresult = new FeatureVector();
            for ( int i = 0; i < Math.Max( v1.Dimension, v2.Dimension ); i++ )
            {
                vresult[ i ] = v1[ i ] - v2[ i ];
            }
            return vresult;
        }
        #endregion 

        #region operators

        /// <summary>
        /// Multiply two feature vectors (dot product)
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static double operator *( FeatureVector v1, FeatureVector v2 )
        {
            return FeatureVector.DotProduct( v1, v2 );
        }

        /// <summary>
        /// static method for adding two vectors
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static FeatureVector operator +( FeatureVector v1, FeatureVector v2 )
        {
            return FeatureVector.Add( v1, v2 );
        }


        /// <summary>
        /// static method for subtracting
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static FeatureVector operator -( FeatureVector v1, FeatureVector v2 )
        {
            return FeatureVector.Subtract( v1, v2 );
        }

        #endregion

        #region helpers

        /// <summary>
        /// used for debug output
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder( " Dimension " + this.Dimension + " Length " + this.EuklNorm + " (" );
            // Dimension is at least 1, so the final element below always exists.
            for ( int i = 0; i < this.Dimension - 1; i++ )
            {
                sb.Append( this[ i ] + "; " );
            }
            sb.Append( this[ this.Dimension - 1 ] + ")" );
            return sb.ToString();
        }

        #endregion
    }
}
