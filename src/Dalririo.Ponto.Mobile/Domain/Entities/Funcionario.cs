/*
 * Employee record that stores the password only in encrypted form and checks a candidate by
 * encrypting it with the same key, plus value types that mask document numbers and pick a contact
 * email for display.
 */
using DalririoFramework.CrossCutting.Criptografia;
using System;

namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class Funcionario
    {
        public const string NomeTabela = "FOL201";
        private const string ChaveCriptografia = "<chave-criptografia>";
        public long EstabelecimentoId { get; }
        public long Matricula { get; }
        public string Nome { get; }
        public string Usuario { get; }
        public string Senha { get; private set; }
        public Cpf Cpf { get; }
        public Pis Pis { get; }
        public DateTime DataAdmissao { get; }
        public DateTime DataDemissao { get; }
        public DateTime DataNascimento { get; }
        public Contato Contato { get; }
        public Empresa Empresa { get; }
        public Departamento Departamento { get; }
        public Secao Secao { get; }
        public Setor Setor { get; }
        public Funcao Funcao { get; }

        public void AlterarSenha(string senha)
        {
            // Blank or whitespace passwords are rejected before encryption, so this method never
            // sets Senha to an encrypted blank.
            if (string.IsNullOrWhiteSpace(senha)) throw new ArgumentException(string.Format(Resources.Strings.P1_NaoPodeSerNulaOuVazia, nameof(senha)), nameof(senha));
            Senha = senha.Criptografar(ChaveCriptografia);
        }

        public bool CompararSenha(string senha)
        {
            // Matches only if Criptografar returns the same output for the same input and key; a
            // null stored Senha never matches.
            return senha.Criptografar(ChaveCriptografia).Equals(Senha);
        }
    }

    public class Pis
    {
        public long Numero { get; set; }

        public override string ToString()
        {
            // E.g. 12345678901 gives 123.45678.90-1.
            return Numero.ToString(@"000\.00000\.00\-0");
        }
    }

    public class Cpf
    {
        public long Numero { get; set; }

        public override string ToString()
        {
            var cpf = Numero.ToString(@"000\.000\.000\-00");
            // The 14-character masked form keeps the first three and the last two digits, e.g.
            // 98765432100 gives 987.***.***-00.
            return cpf.Substring(0, 3) + ".***.***-" + cpf.Substring(12, 2);
        }
    }

    public class Contato
    {
        public string Email1 { get; }
        public string Email2 { get; }

        public override string ToString()
        {
            // Returns the first non-blank of Email1 and Email2, else a resource message.
            if (!string.IsNullOrWhiteSpace(Email1)) return Email1;
            if (!string.IsNullOrWhiteSpace(Email2)) return Email2;
            return Resources.Strings.NenhumEmailCadastrado;
        }

    }
}
