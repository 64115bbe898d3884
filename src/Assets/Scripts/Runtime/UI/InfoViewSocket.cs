/*
 * Displays a socket card and its three level descriptions. Awake spawns the card under the dock,
 * and SetInfo labels the slots Lv.1 to Lv.3 with GetDesc(0) to GetDesc(2).
 */
using UnityEngine;

public class InfoViewSocket : MonoBehaviour
{
    public SocketCardBhv socketCard;

    public GameObject objSocketDock;
    public GameObject[] options;
    public UILabel[] titles;
    public UILabel[] descs;

    void Awake()
    {
        if (objSocketDock != null)
        {
            GameObject obj = Util.AddChildLocal(objSocketDock, Resources.Load("card/SocketCard") as GameObject);

            socketCard = obj.GetComponent<SocketCardBhv>();
        }
    }

    public void SetInfo(SocketInfo info)
    {
        socketCard.SetSocketCard(info.socketId, 2);

        options[0].SetActive(false);
        options[1].SetActive(false);
        options[2].SetActive(false);

        // Levels 0 to 2 each use their own slot, so options, titles and descs need at least three
        // entries.
        for (int level = 0; level <= 2; level++)
        {
            options[level].SetActive(true);
            titles[level].text = string.Format("Lv.{0}", level + 1);
            descs[level].text = info.GetDesc(level);
        }

    }
}
