using UnityEngine;

public class Grapher2 : MonoBehaviour {
    //Cream delegates pentru functii niste pozitii si returneaza o valoare => ?x in cazul de fata.
    private delegate float FunctionDelegate (float _fX);

    //In general Enum imbunatateste modul in care codul e prezentat. Starile posibile
    //sunt cele care nu sunt tinute in variabile si se pot declara ca si nr. de stari
    //posibile.
    //Logica e aici ca instaneele ce vor fi create vor fi din array-ul de delegates.
    public enum FunctionOption {
	/// <summary>
	/// The order must match functionDelegates, which is indexed by (int)function.
	/// </summary>
	Linear, Exponential, Parabola, Sine
    }

    public FunctionOption function;

    //Pentru fiecarea functie avem un delegate si ii asignam valorile functiii.
    private static FunctionDelegate[] functionDelegates = {
	new FunctionDelegate(Linear),
	new FunctionDelegate(Exponential),
	new FunctionDelegate(Parabola),
	new FunctionDelegate(Sine)
    };

    /// <summary>
    /// Range only limits the inspector slider; CreateParticles also resets any value outside
    /// 10..100 to 10.
    /// </summary>
    [Range(10, 100)]
    public int iResolution = 10;

    private int iCurrentResolution;

    private ParticleSystem.Particle[] pPoints;

	// Update is called once per frame
    private void Update () {
        //Implementam niste cazuri pentru a fi sure ca am ales functia
        //resolution si am creat particulele inainte de a ne loopui
        if (iCurrentResolution != iResolution || pPoints == null) {
            // This runs on the first frame and whenever the resolution changes, rebuilding every
            // particle.
            CreateParticles();
        }

        //Declaram delegate-u ce ne va ajuta pentru functii
        FunctionDelegate f = functionDelegates[(int)function];

        //Parcurgem pozitiile vectorilor si ii de-o valoare maximala
        for (int i = 0; i < pPoints.Length; i++) {
            Vector3 vPointPosition = pPoints[i].position;
            // The height in z is the function of x, and green follows it, so higher points turn
            // greener.
            vPointPosition.z = f(vPointPosition.x);
            pPoints[i].position = vPointPosition;
        
            Color vPointColor = pPoints[i].color;
            vPointColor.g = vPointPosition.z;
            pPoints[i].color = vPointColor;
        }

        //Pentru a afisa modificarile parcurse in loop pentru fiecare instanta
        particleSystem.SetParticles(pPoints, pPoints.Length);
    }

    private void CreateParticles() {
        if (iResolution < 10 || iResolution > 100) {
            Debug.LogWarning("Resolution out of bounds, resetting to minimum.", this);
            iResolution = 10;
        }

    //Setam rezolutia curenta ca fiind egala cu cea ajustata din aplicatia
    //unity.
        iCurrentResolution = iResolution;

        //Inform the array as the size of the given resolution.
        pPoints = new ParticleSystem.Particle[iResolution * iResolution];

        // With 10 points per side the step is 1/9 ≈ 0.111, so each side spans 0..1; the minimum of
        // 10 keeps the divisor nonzero.
        float fIncrement = 1f / (iResolution - 1);
        
        int i = 0;
        for (int x=0; x<iResolution; x++) {
            for (int z=0; z<iResolution; z++) {
                // Grid index x sets position x and grid index z sets position y, while z starts at
                // 0.
                Vector3 vPosition = new Vector3(x*fIncrement, z*fIncrement, 0);
                // The grid fills row by row, so cell (x, z) lands at index x * iResolution + z.
                pPoints[i].position = vPosition;
                // Red grows with x, as in Grapher1; Update sets green.
                pPoints[i].color = new Color(vPosition.x, 0f, 0f);
                pPoints[i++].size = 0.1f;
            }
        }
    }
    //Metode statice
    //Liniara
    public static float Linear (float _fX)
    {
	    return _fX;
    }
    //Exponential
    public static float Exponential (float _fX)
    {
	    return _fX * _fX;
    }
    //Parabola
    public static float Parabola(float _fX)
    {
        //Check out breakdown of parabola vs 2x-1 => Taking a bit to the left of x....
        _fX = 2f * _fX - 1f;
		// This maps 0..1 onto -1..1, so the curve is 1 at both ends and 0 at x = 0.5.
		return _fX * _fX;
    }
    //Sinus
    public static float Sine(float _fX)
    {
        //Put a full cycle on the timescale...
	    return 0.5f + 0.5f * Mathf.Sin(2f * Mathf.PI * _fX + Time.timeSinceLevelLoad);
    }
}
