using UnityEngine;


public class AtributControllerArma:AtributController
{
    public EquiparArma equipar;
	// Awake per comprovar el nivell de l'objecte
	public void Awake()
    {
        InicialitzaAtributControllerPare();
        equipar = GetComponent<EquiparArma>();
        
        tObjecte = TipusObjecte.Arma;

	}
}
