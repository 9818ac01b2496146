/*
 * Trains a text categoriser, classifies documents with it, and saves or loads the trained model.
 * train builds a KnowledgeManager from the categories and CategoriserArgs, asks ClassifierFactory
 * for a classifier, and relays the classifier's progress to Categoriser.Progress. classify needs a
 * prior train or load: it builds the document's feature vector through the knowledge manager, then
 * passes the document to the classifier. Saving and loading go through binary serialization of
 * just the knowledge manager and classifier, and loading resolves each stored type through a
 * binder that accepts only listed kinds of type. Text reaches the model through chained tokenizer
 * filters, each pulling tokens from the one it wraps, with stop words read from plain word lists.
 */
namespace iText {
    using System;
    using System.Collections;
    using System.Text;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using iText.Knowledge;
    using Aspose.Obfuscator;
    using iText.Text;
    using iText.Classifier;
    using iText.Classifier.SVM.Kernel;
    using log4net;
    using iText;
    using iText.Classifier.SVM;

    /// <summary>
    /// Classifiers raise this while training, and Categoriser passes each value on to its own
    /// subscribers unchanged.
    /// </summary>
    public delegate void ProgressHandler(double percent);


    [Serializable]
    public class Categoriser : System.Runtime.Serialization.ISerializable {
        [NonSerialized]
        private static readonly ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Stays null until train succeeds or a load restores it, so the three getters return null
        /// and classify throws until then.
        /// </summary>
        private KnowledgeManager knowledge = null;
        private IMultiClassClassifier classifier = null;
        /// <summary>
        /// Never null, since the constructor rejects null; train uses it to build the knowledge
        /// manager and to pick the classifier type.
        /// </summary>
        private CategoriserArgs args = null;
        public event ProgressHandler Progress;
        public Categoriser(CategoriserArgs args) {
            if (args == null) {
                throw new ArgumentNullException();
            }
            this.args = args;
        }
        /// <summary>
        /// Only knowledge and classifier are restored. args and Progress subscribers are not part
        /// of the saved state, so a loaded categoriser trains with CategoriserArgs.DEFAULT.
        /// </summary>
        protected Categoriser(SerializationInfo info, StreamingContext context) {
            logger.Info("De-Serializing " + typeof(Categoriser).Name + "...");
            this.args = CategoriserArgs.DEFAULT;
            // These keys must match the names written in GetObjectData. The knowledge manager's
            // own post-load step runs later, when LoadState calls OnDeserialization.
            this.knowledge = (KnowledgeManager)info.GetValue("knowledge", typeof(KnowledgeManager));
            this.classifier = (IMultiClassClassifier)info.GetValue("classifier", typeof(IMultiClassClassifier));
        }
        #region Getters and Setters
        /// <summary>
        /// Each getter reads from the knowledge manager built by the most recent train or load, so
        /// retraining changes what they return.
        /// </summary>
        public Categories Categories {
            get {
                if (knowledge != null) {
                    return knowledge.Categories;
                }
                return null;
            }
        }
        public Index Index {
            get {
                if (knowledge != null) {
                    return knowledge.Index;
                }
                return null;
            }
        }
        public IAnalyzer Analyzer {
            get {
                if (knowledge != null) {
                    return knowledge.Analyzer;
                }
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Each successful call replaces both knowledge and classifier, discarding earlier
        /// training. Null or empty categories throw ITextException and leave the current model in
        /// place.
        /// </summary>
        public void train(Categories categories) {
            if (categories != null && categories.Count > 0) {
                knowledge = new KnowledgeManager(categories, args);
                classifier = ClassifierFactory.Create(args.ClassifierType,knowledge);
                // Subscribing before training lets the classifier's progress reach
                // Categoriser.Progress. Removal works with a fresh delegate because delegates with
                // the same target and method compare equal.
                classifier.Progress += new ProgressHandler(this.classifierProgress);
                classifier.train(categories);
                classifier.Progress -= new ProgressHandler(this.classifierProgress);
            } else {
                throw new ITextException("Cannot train with empty categories");
            }
        }
        public Category classify(Document doc) {
            if (doc == null) {
                throw new ArgumentNullException();
            }
            if (knowledge == null) {
                throw new ITextException("Cannot classify untrained");
            }
            // The feature vector must be built before the classifier runs, and it is built on the
            // same doc that the classifier then receives.
            knowledge.createFeatureVector(doc);
            return classifier.classify(doc);
        }
        /// <summary>
        /// MyBinder checks each type named in the stream before that object is built. A rejection
        /// raises SerializationException, which is rewrapped as ITextException; other exceptions,
        /// such as an invalid cast, propagate unchanged. The stream stays open for the caller.
        /// </summary>
        public static Categoriser LoadState(System.IO.Stream inputStream) {
            Categoriser cat = null;
            try {
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new MyBinder();
                cat = (Categoriser)formatter.Deserialize(inputStream);
                // This runs by hand after Deserialize so the knowledge manager can finish
                // restoring itself.
                cat.OnDeserialization(null);
            } catch (SerializationException e) {
                throw new ITextException("Load failed." + e.StackTrace, e);
            }
            return cat;
        }
        /// <summary>
        /// The existence check gives a specific message for a missing file. ITextException from the
        /// stream overload passes through as is, while other errors such as IO failures are
        /// wrapped, and the file is closed on every path.
        /// </summary>
        public static Categoriser LoadState(String fileName) {
            Stream model = null;
            if (!File.Exists(fileName)) {
                throw new ITextException("Modelfile doesn't exist at the given location");
            }
            try {
                model = new FileStream(fileName, FileMode.Open);
                return LoadState(model);
            } catch (ITextException cate) {
                throw cate;
            } catch (Exception e) {
                throw new ITextException("Load from file failed", e);
            } finally {
                if (model != null) {
                    model.Close();
                }
            }
        }
        /// <summary>
        /// Save the classifier model as stream
        /// </summary>
        public void SaveState(System.IO.Stream outputStream) {
            // Only the two values added in GetObjectData are written, and the caller's stream is
            // left open.
            try {
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(outputStream, this);
            } catch (SerializationException e) {
                throw new ITextException("Save failed.", e);
            }
        }

        public void SaveState(String fileName) {
            Stream output = null;
            try {
                // FileMode.Create overwrites an existing file of the same name.
                output = new FileStream(fileName, FileMode.Create);
                SaveState(output);
            } catch (ITextException cate) {
                throw cate;
            } catch (Exception e) {
                throw new ITextException("Save to file failed", e);
            } finally {
                if (output != null) {
                    output.Close();
                }
            }
        }


        /// <summary>
        /// Subscribers are called one by one through the invocation list. An exception in one of
        /// them skips the rest and surfaces from classifier.train.
        /// </summary>
        private void classifierProgress(double percent) {
            if (Progress != null) {
                foreach (ProgressHandler ph in Progress.GetInvocationList()) {
                    ph(percent);
                }
            }
        }

        // For Serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            logger.Info("Serializing Categoriser");
            // Saving an untrained categoriser writes null for both values; OnDeserialization then
            // skips the knowledge step on load.
            info.AddValue("knowledge", knowledge);
            info.AddValue("classifier", classifier);
        }

        // For Deserialization
        public void OnDeserialization(Object sender) {
            // LoadState calls this with a null sender, and it passes this Categoriser on as the
            // knowledge manager's sender.
            logger.Info("Categoriser De-Serialization finished.");
            if (this.knowledge != null) {
                this.knowledge.OnDeserialization(this);
            }
        }
        /// <summary>
        /// Resolves every type the stream names and throws for anything IsAllowed rejects, which
        /// stops deserialization before that object is created.
        /// </summary>
        private class MyBinder : SerializationBinder {
            public override System.Type BindToType(String assemblyName, String typeName) {
                // An unresolvable name gives null here and is rejected the same way as a refused
                // type.
                Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                if (type == null || !IsAllowed(type)) {
                    throw new SerializationException("Type not permitted in model: " + typeName + ", " + assemblyName);
                }
                return type;
            }

            /// <summary>
            /// The checks run in order: arrays are judged by their element type. Closed generics
            /// need every argument and their open definition to pass. For example,
            /// List&lt;int[]&gt; passes when List&lt;&gt; comes from the core library, because
            /// int[] reduces to int, which is a primitive.
            /// </summary>
            private static bool IsAllowed(Type type) {
                if (type.IsArray) {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType && !type.IsGenericTypeDefinition) {
                    foreach (Type arg in type.GetGenericArguments()) {
                        if (!IsAllowed(arg)) {
                            return false;
                        }
                    }
                    return IsAllowed(type.GetGenericTypeDefinition());
                }
                // This comes before the own-assembly check so that delegates declared here, such
                // as ProgressHandler, are refused as well.
                if (typeof(Delegate).IsAssignableFrom(type)) {
                    return false;
                }
                if (type.Assembly == typeof(Categoriser).Assembly) {
                    return true;
                }
                // Types from any third assembly, log4net included, are refused.
                if (type.Assembly != typeof(Object).Assembly) {
                    return false;
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(String)) {
                    return true;
                }
                // This admits core System value types such as DateTime or Guid, but not types from
                // other System namespaces.
                if (type.Namespace == "System" && type.IsValueType) {
                    return true;
                }
                return type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic";
            }
        }
    }


    /// <summary>
    /// Analyzer and FeatureSelector create their defaults lazily on first read and then return the
    /// same cached instance. The class is not marked Serializable.
    /// </summary>
    public class CategoriserArgs {
        /// <summary>
        /// This is a single shared, mutable instance. Changing its properties changes the settings
        /// every later-loaded Categoriser trains with.
        /// </summary>
        public static CategoriserArgs DEFAULT = new CategoriserArgs();
        private iText.Text.IAnalyzer analyzer = null;
        private IFeatureSelector featureSelector = null;
        private FVBuilderFactory.BuilderType featureVectorBuilderType = FVBuilderFactory.BuilderType.TFIDF;
        /// <summary>
        /// When nothing is set, the defaults are TF-IDF feature vectors and the
        /// ComplementNaiveBayes classifier.
        /// </summary>
        private ClassifierFactory.ClassifierType classifierType = ClassifierFactory.ClassifierType.ComplementNaiveBayes;
        public iText.Classifier.ClassifierFactory.ClassifierType ClassifierType {
            get {
                return classifierType;
            }
            set {
                classifierType = value;
            }
        }

        public iText.Text.IAnalyzer Analyzer {
            get {
                if (analyzer == null) {
                    analyzer = new DefaultAnalyzer();
                }
                return analyzer;
            }
            set {
                analyzer = value;
            }
        }

        public iText.Knowledge.IFeatureSelector FeatureSelector {
            get {
                if (featureSelector == null) {
                    featureSelector = new iText.Knowledge.DFFeatureSelector(2);
                }
                return featureSelector;
            }
            set {
                featureSelector = value;
            }
        }

        public iText.Knowledge.FVBuilderFactory.BuilderType FeatureVectorBuilderType {
            get {
                return featureVectorBuilderType;
            }
            set {
                featureVectorBuilderType = value;
            }
        }
    }

    namespace Classifier {
        /// <summary>
        /// Categoriser reaches classify only after a successful train or load; it never reads
        /// State.
        /// </summary>
        public interface IMultiClassClassifier {
            event ProgressHandler Progress;
            ClassifierState State { get; }
            void train(Categories categories);
            Category classify(Document document);
        }
        public enum ClassifierState {
            UnTrained,
            Trained
        }
    }


}

namespace iText.Knowledge {
    using System;
    using System.Collections;
    using iText.Text;

    public delegate void CategoryEventHandler(Category cat);
}
namespace iText.Text {
    using System;
    using System.Text;
    using System.Collections;
    using System.IO;
    using System.Runtime.Serialization;
    using log4net;

    /// <summary>
    /// Reads one word per line into Hashtable keys with null values, lower-cased, so duplicates
    /// collapse. A null, blank or missing file name gives an empty table instead of an error.
    /// </summary>
    public sealed class WordListLoader {
        private static readonly ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static Hashtable GetWordList(String fileName) {
            if (fileName != null && fileName.Trim() != "" && File.Exists(fileName)) {
                return GetWordList(new FileInfo(fileName));
            }
            return new Hashtable();
        }
        public static Hashtable GetWordList(Stream inputStream) {
            Hashtable loadedList = new Hashtable();
            StreamReader r = null;
            try {
                String currentLine = null;
                // The platform's default encoding is used, so how non-ASCII lists decode depends
                // on the runtime and machine.
                r = new StreamReader(inputStream, System.Text.Encoding.Default);
                do {
                    currentLine = r.ReadLine();
                    if (currentLine != null) {
                        currentLine = currentLine.ToLower();
                        // Without this check, Hashtable.Add would throw on a repeat such as "The"
                        // after "the", since both become "the".
                        if (!loadedList.Contains(currentLine)) {
                            loadedList.Add(currentLine, null);
                        }
                    }
                } while (currentLine != null);
            } catch (IOException ioe) {
                // An IO error partway through discards the words read so far and returns an empty
                // table.
                logger.Error("Error while reading wordlist : " + ioe.Message);
                return new Hashtable();
            } finally {
                if (r != null) {
                    // Closing the reader also closes the underlying stream, including one passed
                    // in by a caller of the public overload.
                    r.Close();
                }
            }
            return loadedList;
        }
        private static Hashtable GetWordList(FileInfo fileInfo) {
            logger.Debug("Reading wordlist....");
            if (fileInfo == null) {
                return new Hashtable();
            }
            // This stream is closed by the reader in the stream overload.
            Stream inputStream = new FileStream(fileInfo.FullName, FileMode.Open);
            return GetWordList(inputStream);
        }
    }

    /// <summary>
    /// Only the stop-word table is serialized; loading creates a fresh PorterStemmer. A new
    /// instance starts with no stop words, so nothing is filtered until StopWords is set.
    /// </summary>
    [Serializable]
    public class DefaultAnalyzer : IAnalyzer, ISerializable {
        private Hashtable stopWords = null;
        private IStemmer stemmer = null;
        public DefaultAnalyzer() {
            stopWords = new Hashtable();
            stemmer = new PorterStemmer();
        }
        protected DefaultAnalyzer(SerializationInfo info, StreamingContext context) {
            stopWords = (Hashtable)info.GetValue("stopwords", typeof(Hashtable));
            stemmer = new PorterStemmer();
        }
        /// <summary>
        /// Words, lower-cased, without stop words, stemmed. Stop words are matched before
        /// stemming, so the table holds them lower case and unstemmed.
        /// </summary>
        public StringTokenizer getTokenizer(String text) {
            // Each call builds a new chain over text. Every Next on the outer StemmingFilter pulls
            // one token inward through the filters down to WordTokenizer.
            return new StemmingFilter(new StopWordFilter(new LowerCaseFilter(new WordTokenizer(text)), stopWords), stemmer);
        }
        public Hashtable StopWords {
            get { return stopWords; }
            set { lock (stopWords) { stopWords = value; } }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("stopwords", this.stopWords);
        }
    }

    public interface IAnalyzer {
        StringTokenizer getTokenizer(String text);
    }

    public interface IStemmer {
        String Stem(String word);
    }
    /// <summary>
    /// Next returns null once input is exhausted. Every filter here wraps another tokenizer and
    /// pulls from it only when asked.
    /// </summary>
    public abstract class StringTokenizer {
        public abstract Token Next();
    }

    /// <summary>
    /// Skips tokens whose text is shorter than length. With length 3, "an" is dropped and "cat"
    /// passes; with 0 or less, every token passes.
    /// </summary>
    public class LengthLimitFilter : StringTokenizer {
        private StringTokenizer input = null;
        private int length = 0;
        public LengthLimitFilter(StringTokenizer input, int length) {
            this.input = input;
            this.length = length;
        }
        public override Token Next() {
            Token t = input.Next();
            while (t != null) {
                if (t.Text.Length >= length) {
                    return t;
                }
                t = input.Next();
            }
            return null;
        }
    }

    public class LogFilter : StringTokenizer {
        private StringTokenizer input = null;
        public LogFilter(StringTokenizer input) {
            this.input = input;
        }
        public override Token Next() {
            Token t = input.Next();
            if (t != null) {
                // Tokens pass through unchanged while their text is echoed to the console. Each
                // Next after the end prints another newline.
                System.Console.Write(t.Text + " ");
            } else {
                System.Console.WriteLine();
            }
            return t;
        }
    }

    public sealed class LowerCaseFilter : StringTokenizer {
        private StringTokenizer input = null;
        public LowerCaseFilter(StringTokenizer input) {
            this.input = input;
        }
        public override Token Next() {
            Token t = input.Next();
            if (t != null) {
                // The token is changed in place, with no new one created. ToLower follows the
                // current culture.
                t.Text = t.Text.ToLower();
            }
            return t;
        }
    }

    public sealed class StemmingFilter : StringTokenizer {
        private StringTokenizer input = null;
        private IStemmer stemmer = null;
        public StemmingFilter(StringTokenizer input, IStemmer stemmer) {
            this.input = input;
            this.stemmer = stemmer;
        }
        public override Token Next() {
            Token t = input.Next();
            if (t != null) {
                // Like LowerCaseFilter, this rewrites the same token's text in place.
                t.Text = stemmer.Stem(t.Text);
            }
            return t;
        }
    }
    public class Token {
        private String text = null;
        /// <summary>
        /// -1 marks an unknown position, which holds when the one-argument constructor is used.
        /// </summary>
        private int offset = -1;

        public Token(String text) {
            this.text = text;
        }

        public Token(String text, int offset) : this(text) {
            this.offset = offset;
        }
        #region Getters and Setters
        public String Text {
            get { return text; }
            set { text = value; }
        }


        public int Position {
            get { return offset; }
            set {
                // Negative values are ignored, so once set, the position cannot be returned to -1.
                // Setting -5 leaves the previous value.
                if (value > -1) {
                    offset = value;
                }
            }
        }
        #endregion
    }
}

namespace Aspose.Obfuscator {
    using System;
    using iText;

    /// <summary>
    /// An attribute holding a single settable message string, supplied by its constructor.
    /// </summary>
    public class Watermark : System.Attribute {

        private string _infoMessage;

        public Watermark(string infoMessage) : base() {
            _infoMessage = infoMessage;
        }

        public virtual string InfoMessage {
            get {
                return _infoMessage;
            }
            set {
                _infoMessage = value;
            }
        }
    }

}
