using UnityEngine;

/// <summary>
/// A shop stand: it shows one article for sale, of a rolled class and priced by it, and puts out a
/// new one each time an article is bought.
/// </summary>
public class Botiga : MonoBehaviour
{
    /// <summary>Prefabs of the articles the shop sells.</summary>
    public GameObject[] articles;
    /// <summary>Where the article for sale stands.</summary>
    public Transform aparador;
    /// <summary>Price in floodies of each class, from Pobre to Reial.</summary>
    public float[] preuClasse = { 10f, 20f, 40f, 80f, 160f };

    private void Start()
    {
        InstanciarCategoriaRandom();
    }

    /// <summary>
    /// Rolls 0 to 99 and takes the first class whose value is above the roll (Pobre below 45,
    /// Obrer below 65, Militar below 80, Noble below 90, Reial above), then puts a random article
    /// of that class for sale.
    /// </summary>
    public void InstanciarCategoriaRandom()
    {
        TipusCategoriaObjecte[] classes = (TipusCategoriaObjecte[])System.Enum.GetValues(typeof(TipusCategoriaObjecte));
        int tirada = Random.Range(0, 100);
        int i = 0;
        while (i < classes.Length - 1 && tirada >= (int)classes[i])
        {
            i++;
        }

        GameObject article = Instantiate(articles[Random.Range(0, articles.Length)], aparador.position, aparador.rotation);
        CategoriaObjecte categoria = article.GetComponent<CategoriaObjecte>();
        categoria.classeObjecte = classes[i];
        categoria.enVenta = true;
        categoria.FloodiesCost = preuClasse[i];
        categoria.ObtenirParametres();
    }
}
