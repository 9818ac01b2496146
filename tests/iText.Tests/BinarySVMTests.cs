/*
 * Builds a two-class BinarySVM by hand from two point clusters mirrored through the origin and
 * checks that each kernel puts new points on the right side. Point makes the instances, and
 * TwoClusters adds them and builds the machine with the kernel it is given. One KernelProxy is
 * shared so that its cache hits can be read afterwards.
 */
using iText.Classifier.SVM;
using iText.Classifier.SVM.Kernel;
using iText.Knowledge;
using Xunit;

namespace iText.Tests
{
    /// <summary>
    /// A BinarySVM of one's own, trained by SMO with each kernel.
    /// </summary>
    public class BinarySVMTests
    {
        /// <summary>
        /// Only features 0 and 1 are set, which makes every instance a point in the plane.
        /// </summary>
        private static Instance Point( double x, double y, string label )
        {
            FeatureVector v = new FeatureVector();
            v[ 0 ] = x;
            v[ 1 ] = y;
            return new Instance( v, label );
        }

        private static BinarySVM TwoClusters( IKernel kernel )
        {
            BinarySVM svm = new BinarySVM( "up", "down" );
            // Each offset gives one "up" point in the square from (1,1) to (1.5,2) and its mirror
            // image around (-1,-1) for "down", so there are five points in each cluster.
            double[][] offsets = { new[] { 0.0, 0.0 }, new[] { 0.5, 0.0 }, new[] { 0.0, 0.5 }, new[] { 0.5, 0.5 }, new[] { 0.25, 1.0 } };
            foreach ( double[] o in offsets )
            {
                svm.addInstance( Point( 1 + o[ 0 ], 1 + o[ 1 ], "up" ) );
                svm.addInstance( Point( -1 - o[ 0 ], -1 - o[ 1 ], "down" ) );
            }
            // This point carries a label that is neither class; the assertions still expect the
            // two clusters to be separated.
            svm.addInstance( Point( 5, 5, "elsewhere" ) );
            svm.BuildClassifier( kernel );
            return svm;
        }

        [Fact]
        public void EachKernelSeparatesTwoClusters()
        {
            KernelProxy cached = new KernelProxy( new GaussKernel( 0.5 ) );
            IKernel[] kernels = { new LinearKernel(), new KernelProxy( KernelProxy.KernelType.Poly ), cached };
            foreach ( IKernel kernel in kernels )
            {
                BinarySVM svm = TwoClusters( kernel );
                // A positive result means the "up" side and a negative one means "down"; each test
                // point lies near its own cluster.
                Assert.True( svm.classify( Point( 1.2, 0.9, "" ) ) > 0 );
                Assert.True( svm.classify( Point( 0.4, 0.7, "" ) ) > 0 );
                Assert.True( svm.classify( Point( -0.6, -1.3, "" ) ) < 0 );
                Assert.True( svm.classify( Point( -1.5, -0.2, "" ) ) < 0 );
            }
            // Only the proxy that wraps the Gauss kernel is kept, and it must have answered at
            // least one kernel value from its cache during training.
            Assert.True( cached.CacheHit > 0 );
        }
    }
}
