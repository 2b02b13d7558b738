using UnityEngine;

public class SonsMedielerController : MonoBehaviour
{
    public void ArmesPunysPlay() { }
    public void ComprarArticle() { }
    public void DesmembrarPlay() { }
    public void EnterFloodiesView() { }
    public void PujantDeNivell() { }
    public void RebreCopsPlay(bool b) { }
    public void SortirFloodiesView() { }
    public void TrepitjaTerraPlay(bool a) { }
}
