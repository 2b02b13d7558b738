using System;
[Serializable]
public enum EnumFeina { Fisica, Basica, Avançada,Corrupte}  //En quart lloc la feina corrupte
