/*
 * On start it downloads mUrl plus recName and, if that works, writes the bytes to a file named
 * recName under the data path, leaving an existing file untouched. An on-screen button loads the
 * asset bundle named sphere from the data path and spawns its GameObject of the same name at the
 * cube's position. A label shows the persistent data path.
 */
using UnityEngine;
using System.Collections;

public class Test1 : MonoBehaviour {

	public GameObject cube;
	private string realUrl;
	public string mUrl = string.Empty;
	
	public string recName = string.Empty; 
	
	void Start ()
	{
	    realUrl = mUrl + recName;
        StartCoroutine(loadasset(realUrl));
	}

	IEnumerator loadasset(string url)
	{
		WWW w = new WWW(url);

		yield return w;


 

		// Only a finished request with no error text gets written; failures are dropped without
		// any message.
		if(w.isDone && string.IsNullOrEmpty(w.error))
		{


			byte[] responsebytes = w.bytes;
			int byteslength = responsebytes.Length; 

			CreateModelFile(Application.dataPath, responsebytes, byteslength);
		}
	} 
	void CreateModelFile(string path, byte[] info, int length)
    {
        //Create the file and write data to it
        System.IO.Stream sw;
        System.IO.FileInfo t = new System.IO.FileInfo(path + "//" + recName);
        if (!t.Exists)
        {
            Debug.Log("文件不存在");
            sw = t.Create();
        }
        else
        {
            Debug.Log("文件存在");
            return;
        }
        //开始写入
        sw.Write(info, 0, length);
        //清空缓冲区
        sw.Close();
        //关闭流
        sw.Dispose();
    }
	IEnumerator LoadModelFromLocal()
	{


		// Overwrites recName, so after the first press the button label ends in sphere.
		recName = "sphere";
		WWW w = new WWW("file://" + Application.dataPath +"/" + recName);

		yield return w;

		GameObject obj = Instantiate(w.assetBundle.LoadAsset(recName,typeof(GameObject))) as GameObject;
		// Unloaded, so the next press can load the same bundle again; the copy stays.
		w.assetBundle.Unload(false);

		obj.transform.position = cube.transform.position;
	}



    void OnGUI()
    {
        if (GUILayout.Button(Application.dataPath +"/" + recName))
        {

            StartCoroutine(LoadModelFromLocal());
        }
        string url = Application.persistentDataPath;
        GUI.Label(new Rect(100,100,500,50),url); 
    }

}
