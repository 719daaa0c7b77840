/*
 * Saves and loads four data types as binary files with BinaryFormatter. Each Serialize overload
 * creates or overwrites its file and writes the whole object graph. The matching Deserialize
 * method sets the ref status to whether the file existed and returns null when it did not. Only
 * the PlayerData pair registers the Vector3 surrogate, so a file written by one side must be read
 * with the same surrogate setup. SerializableVector3 offers another route, converting implicitly
 * to and from Vector3.
 */
using UnityEngine;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;


public class Serializer : MonoBehaviour {

    /// <summary>
    /// The constructor is private, so non-default values come only from the implicit conversion
    /// from Vector3.
    /// </summary>
    [System.Serializable]
    // equivalent to UnityEngine.Vector3
    public struct SerializableVector3 {
        public float x;
        public float y;
        public float z;

        // Constructor

        private SerializableVector3(float Rx, float Ry, float Rz) {
            x = Rx;
            y = Ry;
            z = Rz;
        }

        // Overrides

        public override string ToString() {
            // Produces text such as "[1, 2, 3]" for a vector of (1, 2, 3).
            return string.Format("[{0}, {1}, {2}]", x, y, z);
        }

        // Cast Implicit

        public static implicit operator SerializableVector3(Vector3 v) {
            return new SerializableVector3(v.x, v.y, v.z);
        }

        public static implicit operator Vector3(SerializableVector3 sv) {
            return new Vector3(sv.x, sv.y, sv.z);
        }

    }

    /// <summary>
    /// BinaryFormatter requires serializable types or a surrogate. This surrogate lets it handle
    /// Vector3 by writing and reading the three components as named entries "x", "y" and "z".
    /// </summary>
    private sealed class Vector3SerializationSurrogate : ISerializationSurrogate {

        // Method called to serialize a Vector3 object
        public void GetObjectData(System.Object obj, SerializationInfo info, StreamingContext context) {
            Vector3 v3 = (Vector3)obj;
            info.AddValue("x", v3.x);
            info.AddValue("y", v3.y);
            info.AddValue("z", v3.z);

            // Logs every vector written, so saving a large graph produces one log line per
            // Vector3.
            Debug.Log(v3);
        }

        // Method called to deserialize a Vector3 object
        public System.Object SetObjectData(System.Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
            // Vector3 is a struct, so the cast unboxes a copy. The updated values exist only in v3
            // and reach the formatter through the return value.
            Vector3 v3 = (Vector3)obj;
            v3.x = (float)info.GetValue("x", typeof(float));
            v3.y = (float)info.GetValue("y", typeof(float));
            v3.z = (float)info.GetValue("z", typeof(float));
            obj = v3;
            return obj;   //Seems to have to return the I/O object
        }
    }

    void Start() {

    }

    void Update() {
    }



    public void Serialize(FilesData data, string fileName) {

        // File.Create truncates any existing file, so the previous save is lost as soon as this
        // line runs.
        FileStream stream = File.Create(fileName);   //fileName=persistantDataPath+"/filesData.d" -> writes or over-write filesData.d

        BinaryFormatter bFormatter = new BinaryFormatter(); //transform the data into a binary and save it
        bFormatter.Serialize(stream, data);
        stream.Close();
    }



    public void Serialize(FileData data, string fileName) {

        FileStream stream = File.Create(fileName);   //fileName=persistantDataPath+"/0007.dat2" -> writes or over-write 0007.dat2

        BinaryFormatter bFormatter = new BinaryFormatter(); //transform the data into a binary and save it
        bFormatter.Serialize(stream, data);
        stream.Close();
    }

    public void Serialize(PlayerData data, string fileName) {

        FileStream stream = File.Create(fileName);   //fileName=persistantDataPath+"/0007.dat" -> writes or over-write 0007.dat

        BinaryFormatter bFormatter = new BinaryFormatter(); //transform the data into a binary and save it

        SurrogateSelector selector = new SurrogateSelector();
        Vector3SerializationSurrogate v3Surrogate = new Vector3SerializationSurrogate();
        // Registered for StreamingContextStates.All, so it is picked up whatever streaming context
        // the formatter uses.
        selector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), v3Surrogate);
        bFormatter.SurrogateSelector = selector;
        bFormatter.Serialize(stream, data);
        stream.Close();
    }

    public void Serialize(TopScoresData data, string fileName) {

        FileStream stream = File.Create(fileName);   //fileName=persistantDataPath+"/topScores.d" -> writes or over-write topScores.d

        BinaryFormatter bFormatter = new BinaryFormatter(); //transform the data into a binary and save it
        bFormatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Returns null with status false when the file is absent. The surrogate set up below must
    /// match the one in Serialize(PlayerData) so that the Vector3 entries can be read back.
    /// </summary>
    public PlayerData Deserialize(ref bool status, string fileName) {

        PlayerData playerData = null;

        if (File.Exists(fileName)) //fileName=persistantDataPath+"/0007.dat"
        {
            BinaryFormatter bFormatter = new BinaryFormatter();

            SurrogateSelector selector = new SurrogateSelector();
            Vector3SerializationSurrogate v3Surrogate = new Vector3SerializationSurrogate();
            selector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), v3Surrogate);
            bFormatter.SurrogateSelector = selector;

            using FileStream stream = File.Open(fileName, FileMode.Open);

            // The cast throws InvalidCastException if the file holds a different root type.
            playerData = (PlayerData)bFormatter.Deserialize(stream);

            stream.Close();
            status = true;
        }
        else {
            status = false;
        }

        return playerData;
    }

    /// <summary>
    /// No surrogate is registered here, matching Serialize(FilesData).
    /// </summary>
    public FilesData DeserializeFiles(ref bool status, string fileName) {

        FilesData files = null;

        if (File.Exists(fileName)) { //fileName=persistantDataPath+"/filesData.d"
            BinaryFormatter bFormatter = new BinaryFormatter();
            using FileStream stream = File.Open(fileName, FileMode.Open);

            files = (FilesData)bFormatter.Deserialize(stream);

            stream.Close();
            status = true;
        }
        else {
            status = false;
        }

        return files;
    }

    /// <summary>
    /// Same pattern as DeserializeFiles, for a single FileData file written by the matching
    /// overload.
    /// </summary>
    public FileData DeserializeFile(ref bool status, string fileName) {

        FileData file = null;

        if (File.Exists(fileName)) { //fileName=persistantDataPath+"/0007.dat2"
            BinaryFormatter bFormatter = new BinaryFormatter();
            using FileStream stream = File.Open(fileName, FileMode.Open);

            file = (FileData)bFormatter.Deserialize(stream);

            stream.Close();
            status = true;
        }
        else {
            status = false;
        }

        return file;
    }

    /// <summary>
    /// Same pattern for the top-scores file, again with no surrogate.
    /// </summary>
    public TopScoresData DeserializeTopScores(ref bool status, string fileName) {

        TopScoresData scores = null;

        if (File.Exists(fileName)) { //fileName=persistantDataPath+"/topScores.d"
            BinaryFormatter bFormatter = new BinaryFormatter();
            using FileStream stream = File.Open(fileName, FileMode.Open);

            scores = (TopScoresData)bFormatter.Deserialize(stream);

            stream.Close();
            status = true;
        }
        else {
            status = false;
        }

        return scores;
    }

}
