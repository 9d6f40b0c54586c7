/*
 * Builds one text row per ManzaiData entry, showing the name only when the saved shown list has a
 * positive value at that entry's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManzaiNameList : MonoBehaviour
{
    public Text nodePrefab;

    void Start()
    {
        var param = UnityEngine.Resources.Load<ManzaiData>("ExcelData/ManzaiData").param;
        var showedManzaiIndexList = GameDataManager.LoadShowedManzaiIndexList();

        for (int i = 0; i < param.Count; i++)
        {
            var prm = param[i];
            var generatedNode = Object.Instantiate(nodePrefab);
            generatedNode.gameObject.SetActive(true);
            generatedNode.rectTransform.SetParent(transform, false);

            // The saved list is indexed by entry id, not loop index; {0, 2} right-aligns the id to
            // two characters, so id 7 prints as " 7.".
            if (showedManzaiIndexList[prm.id] > 0)
            {
                generatedNode.text = string.Format("{0, 2}.{1}", prm.id, prm.name);
            }
            else
            {
                generatedNode.text = string.Format("{0, 2}.？？？", prm.id);
            }
        }
    }
}
