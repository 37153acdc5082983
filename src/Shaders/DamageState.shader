// Blank placeholder for missing art: the real shader is not in this repository.
Shader "Arena/DamageState"
{
    SubShader { Pass { } }
}
